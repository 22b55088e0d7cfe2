using UnityEngine;

public class switchMode : MonoBehaviour {
	private GameObject modeScript;
	// Use this for initialization
	void Start () {
		modeScript = GameObject.Find("ModeSelection");
	}
	
	// Update is called once per frame
	void Update () {
		// ModeSelection keeps the choice, and PlayerScript reads it to decide whether Player2 is
		// CPU-driven. The text is rewritten only when the mode actually changes, with ">" marking
		// the selection.
		if(Input.GetKeyDown(KeyCode.UpArrow)){
			if(!modeScript.GetComponent<ModeSelection>().is1PMode){
				//switch to Mode1P
				modeScript.GetComponent<ModeSelection>().is1PMode = true;
				GetComponent<UnityEngine.UI.Text>().text = ">\t1P Mode\n\n\t2P Mode";
			}
		}else if(Input.GetKeyDown(KeyCode.DownArrow)){
			if(modeScript.GetComponent<ModeSelection>().is1PMode){
				modeScript.GetComponent<ModeSelection>().is1PMode = false;
				//switch to Mode2P
				GetComponent<UnityEngine.UI.Text>().text = "\t1P Mode\n\n>\t2P Mode";
			}
		}
	}
}
