using UnityEngine;

public class DialougeScript : MonoBehaviour {

	public bool isDialogueFinished;
	//Shown one at a time, Return shows the next
	public string[] lines;
	private int lineIdx;

	// Use this for initialization
	void Start () {
		isDialogueFinished = false;
		lineIdx = 0;
		GetComponent<UnityEngine.UI.Text>().text = lines[lineIdx];
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Return)){
			lineIdx++;
			if (lineIdx < lines.Length){
				GetComponent<UnityEngine.UI.Text>().text = lines[lineIdx];
			}else{
				//After the last line the fight can begin
				isDialogueFinished = true;
				gameObject.SetActive(false);
			}
		}
	}
}
