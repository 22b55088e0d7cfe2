using UnityEngine;

public class StartScript : MonoBehaviour {
	public GameObject anykeyText;
	private bool isCreditPressed;
	private Transform logo;
	// Use this for initialization
	void Start () {
		Screen.showCursor = false;
		isCreditPressed = false;
		logo = transform.FindChild("Logo");
	}
	
	// Update is called once per frame
	void Update () {
		if (isCreditPressed)
		{
			// Credits scroll raises the logo 2 per frame until it passes 1020, then puts it back at
			// its starting offset.
			if (logo.localPosition.y <= 1020)
			{
				logo.Translate(new Vector3(0, 2, 0));
			}else{
				logo.localPosition = new Vector3(-7, -577, 0);
				isCreditPressed = false;

			}
			
		}
		if (Input.GetKeyDown(KeyCode.F10))
		{
			Application.OpenURL("http://gamejolt.com/games/arcade/the-beat-the-step-and-the-cowboys/50668/");
		}
		else if (Input.GetKeyDown(KeyCode.F11))
		{
			isCreditPressed = true;
		}
		else
		{
			if (logo.localPosition.y <= 43.8)
			{
				logo.Translate(new Vector3(0, 3.5F, 0));
			}
			else if (!anykeyText.activeInHierarchy)
			{
				anykeyText.SetActive(true);

			}else if (Input.GetKeyDown(KeyCode.Return)){
				Application.LoadLevel("DialogueScene");
			}
			if (Input.anyKeyDown)
			{
				logo.localPosition = new Vector3(0, 44, 0);

			}
		}

	}
}
