using UnityEngine;

public class ModeSelection : MonoBehaviour {

	//1P at first, as the menu's first line shows
	public bool is1PMode = true;

	void Awake () {
		//Kept for DialogueScene, where GameScript and PlayerScript read the mode
		DontDestroyOnLoad(gameObject);
	}
}
