/*
 * Mirrors each player's life count as up to three heart objects, refreshing every frame once
 * DialougeScript reports the dialogue finished. The counts are set from outside. Hearts fill from
 * index 0 upward, so heart 0 stays lit for any count from 1 to 3.
 */
using UnityEngine;

public class DisplayLives : MonoBehaviour {

	/// <summary>
	/// Only 0 to 3 change the hearts; any other value leaves them as they were last set.
	/// </summary>
	public int player1Lives;
	public int player2Lives;

	public GameObject player1script;
	public GameObject player2script;
	public GameObject[] player1Hearts;
	public GameObject[] player2Hearts;
	public bool isDialogueFinished;
	public GameObject dialogueScript;

	// Use this for initialization
	void Start () {
		isDialogueFinished = false;
	}
	
	// Update is called once per frame
	void Update () {
		isDialogueFinished = dialogueScript.GetComponent<DialougeScript>().isDialogueFinished;
		if (isDialogueFinished){
			UpdateP1Lives(player1Lives);
			UpdateP2Lives(player2Lives);
		}
	}

	/// <summary>
	/// The parameter shadows the field. For example, 2 lives turns hearts 0 and 1 on and heart 2
	/// off.
	/// </summary>
	private void UpdateP1Lives(int player1Lives){
		switch (player1Lives){
			case 0:
				player1Hearts[0].SetActive(false);
				player1Hearts[1].SetActive(false);
				player1Hearts[2].SetActive(false);
				break;
			case 1:
				player1Hearts[0].SetActive(true);
				player1Hearts[1].SetActive(false);
				player1Hearts[2].SetActive(false);
				break;
			case 2:
				player1Hearts[0].SetActive(true);
				player1Hearts[1].SetActive(true);
				player1Hearts[2].SetActive(false);
				break;
			case 3:
				player1Hearts[0].SetActive(true);
				player1Hearts[1].SetActive(true);
				player1Hearts[2].SetActive(true);
				break;
		}
	}

	private void UpdateP2Lives(int player2Lives){
		switch (player2Lives){
			case 0:
				player2Hearts[0].SetActive(false);
				player2Hearts[1].SetActive(false);
				player2Hearts[2].SetActive(false);
				break;
			case 1:
				player2Hearts[0].SetActive(true);
				player2Hearts[1].SetActive(false);
				player2Hearts[2].SetActive(false);
				break;
			case 2:
				player2Hearts[0].SetActive(true);
				player2Hearts[1].SetActive(true);
				player2Hearts[2].SetActive(false);
				break;
			case 3:
				player2Hearts[0].SetActive(true);
				player2Hearts[1].SetActive(true);
				player2Hearts[2].SetActive(true);
				break;
		}
	}
}
