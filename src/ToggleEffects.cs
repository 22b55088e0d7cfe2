using UnityEngine;

public class ToggleEffects : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Grayscale and noise stay on while moves are being queued and turn off during the action
		// phase.
		if (GameObject.Find("Game").GetComponent<GameScript>().isActionMode){
			GetComponent<GrayscaleEffect>().enabled = false;
			GetComponent<NoiseEffect>().enabled = false;
		}else{
			GetComponent<GrayscaleEffect>().enabled = true;
			GetComponent<NoiseEffect>().enabled = true;
		}
	}
}
