using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class blinkText : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(waitForSecond());

	}
	
	// Update is called once per frame
	void Update () {
		
	}


	IEnumerator waitForSecond() 
	{
		int toggle = 0;
		while (true)
		{
			toggle++;
			// toggle % 2 alternates the alpha between 1 and 0 every 0.8 seconds, starting visible.
			GetComponent<UnityEngine.UI.Text>().color = new Color(1f, 1f, 1f, toggle%2);
			yield return new WaitForSeconds(0.8f);

		}

	}
}
