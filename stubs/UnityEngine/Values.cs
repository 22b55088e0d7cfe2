// Stand-in for the game engine's values and static services (its 4.x script API), not the engine
// itself: only what the game's scripts call. Screen, speakers and browser are lines printed by Engine.
using System.Globalization;

namespace UnityEngine {

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public override string ToString () {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString () {
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public enum KeyCode {
		None = 0,
		Return, Escape, Space,
		UpArrow, DownArrow, LeftArrow, RightArrow,
		F10, F11,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	// The keys pressed on the current frame.
	public static class Input {
		public static bool GetKeyDown (KeyCode key) {
			return Engine.keysDown.Contains(key);
		}

		public static bool anyKeyDown { get { return Engine.keysDown.Count > 0; } }
	}

	public static class Screen {
		private static bool cursor = true;
		public static bool showCursor {
			get { return cursor; }
			set {
				if (value != cursor) Engine.Print(value ? "cursor shown" : "cursor hidden");
				cursor = value;
			}
		}
	}

	public static class Application {
		// The scene is replaced at the end of the frame.
		public static void LoadLevel (string name) {
			Engine.levelToLoad = name;
		}

		public static void Quit () {
			Engine.Print("quit");
			Engine.HasQuit = true;
		}

		// Printed, not opened.
		public static void OpenURL (string url) {
			Engine.Print("open URL " + url);
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Engine.Print("log: " + message);
		}
	}

	public static class Random {
		private static readonly System.Random random = new System.Random();

		// The upper bound is excluded.
		public static int Range (int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Mathf {
		public static int Abs (int value) {
			return System.Math.Abs(value);
		}

		public static float Abs (float value) {
			return System.Math.Abs(value);
		}
	}
}
