/*
 * During action mode, shows only the background whose index equals GameScript's
 * externalBeatCounter and hides the rest. Outside action mode it hides every background.
 */
using UnityEngine;

public class GridBackground : MonoBehaviour {

	public GameObject[] backgrounds;
	public int gridIdx;
	private bool isOnAction;
	public GameObject gameScript;
	// Use this for initialization
	void Start () {
		gridIdx = 0;
	}
	
	// Update is called once per frame
	void Update () {
		gridIdx = gameScript.GetComponent<GameScript>().externalBeatCounter;
		isOnAction = gameScript.GetComponent<GameScript>().isActionMode;
		if (isOnAction){
			foreach (GameObject background in backgrounds){
				background.SetActive(false);
			}
			// backgrounds must hold more entries than the counter's largest value.
			backgrounds[gridIdx].SetActive(true);
		}else{
			foreach (GameObject background in backgrounds)
			{
				background.SetActive(false);
			}
		}
	}
}
