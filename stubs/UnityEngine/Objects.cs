// Stand-in for the game engine's objects (its 4.x script API), not the engine itself: only the
// members that the game's scripts call. What would be drawn or played is printed through Engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		private string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString () {
			return name;
		}

		public static void Destroy (Object obj, float t = 0f) {
			Engine.Destroy((GameObject)obj, t);
		}

		public static void DontDestroyOnLoad (Object target) {
			((GameObject)target).keepOnLoad = true;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool destroyed;
		internal bool shownActive;
		private bool active = true;
		private readonly Transform ownTransform;

		public GameObject (string name) {
			this.name = name;
			ownTransform = AddComponent<Transform>();
			Engine.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// Shown or hidden is printed at the end of the frame, as the screen would show it.
		public void SetActive (bool value) {
			active = value;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component component in components){
				if (component is T found) return found;
			}
			return null;
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject Find (string name) {
			return Engine.Find(name);
		}

		// Calls the method on every script of an active object, private ones too.
		public void SendMessage (string methodName, object value = null) {
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component component in components.ToArray()){
				if (component is MonoBehaviour behaviour && Engine.Call(behaviour, methodName, value, out _)) received = true;
			}
			if (!received) Engine.Print("error: SendMessage " + methodName + " has no receiver on " + name);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		private bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (value != isEnabled) Engine.Print(name + " " + GetType().Name + (value ? " on" : " off"));
				isEnabled = value;
			}
		}
	}

	// Gets Awake, Start, Update and FixedUpdate from Engine.
	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public void StartCoroutine (IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}

		public void StartCoroutine (string methodName) {
			object routine;
			Engine.Call(this, methodName, null, out routine);
			StartCoroutine((IEnumerator)routine);
		}
	}

	public class Transform : Component {
		private Vector3 position;
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition {
			get { return position; }
			set {
				if (!value.Equals(position)) Engine.Print(name + " position " + value);
				position = value;
			}
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }

		public void Translate (Vector3 translation) {
			localPosition = position + translation;
		}

		// Direct children, inactive ones too.
		public Transform FindChild (string name) {
			foreach (Transform child in children){
				if (child.name == name) return child;
			}
			return null;
		}
	}

	public class SpriteRenderer : Component {
		private Sprite shown;
		public Sprite sprite {
			get { return shown; }
			set {
				if (value != shown) Engine.Print(name + " sprite " + value);
				shown = value;
			}
		}
	}

	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip) {
			Engine.Print(name + " plays " + clip);
		}
	}

	public class Texture2D : Object {
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		private string shownText;
		private Color shownColor = new Color(1f, 1f, 1f, 1f);

		public string text {
			get { return shownText; }
			set {
				if (value != shownText) Engine.Print(name + " text \"" + value.Replace("\t", "\\t").Replace("\n", "\\n") + "\"");
				shownText = value;
			}
		}

		public Color color {
			get { return shownColor; }
			set {
				if (!value.Equals(shownColor)) Engine.Print(name + " colour " + value);
				shownColor = value;
			}
		}
	}

	public class RawImage : Behaviour {
		private Texture2D shown;
		public Texture2D texture {
			get { return shown; }
			set {
				if (value != shown) Engine.Print(name + " texture " + value);
				shown = value;
			}
		}
	}
}
