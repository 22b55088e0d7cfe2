using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the fight on "Game": the beat, the input and action phases, the end of a round and the
/// lives, which are kept across the loads of DialogueScene.
/// </summary>
public class GameScript : MonoBehaviour {

	public bool is1PMode;
	public bool isFightStarted;
	public bool isActionMode;
	public int externalBeatCounter;
	public bool p1Dead;
	public bool p2Dead;
	public GameObject dialogueScript;
	public GameObject displayActions;
	public GameObject displayLives;

	private const float BEAT_TIME = 0.5f;
	private static int player1Lives = 3;
	private static int player2Lives = 3;
	//Keys in the order of moves
	private static readonly string[] moves = {"up", "down", "left", "right", "shoot", "bomb"};
	private static readonly KeyCode[] player1Keys = {KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D, KeyCode.F, KeyCode.G};
	private static readonly KeyCode[] player2Keys = {KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.K, KeyCode.L};
	private GameObject player1;
	private GameObject player2;
	private bool isBeating;
	private bool isRoundOver;

	void Awake () {
		//Set before any Start: PlayerScript reads it in ResetActions
		is1PMode = GameObject.Find("ModeSelection").GetComponent<ModeSelection>().is1PMode;
		//A player has no life left: a new match
		if (player1Lives <= 0 || player2Lives <= 0){
			player1Lives = 3;
			player2Lives = 3;
		}
	}

	// Use this for initialization
	void Start () {
		player1 = GameObject.Find("Player1");
		player2 = GameObject.Find("Player2");
		ShowLives();
	}
	
	// Update is called once per frame
	void Update () {
		if (isRoundOver){
			//Next round once PressAnyKey shows
			if (displayActions.GetComponent<DisplayActions>().isGameFinished && Input.anyKeyDown){
				Application.LoadLevel("DialogueScene");
			}
			return;
		}
		if (p1Dead || p2Dead){
			EndRound();
			return;
		}
		if (!dialogueScript.GetComponent<DialougeScript>().isDialogueFinished)return;
		if (!isBeating){
			isBeating = true;
			StartCoroutine(Beat());
		}
		if (!isActionMode){
			SendMoves(player1, player1Keys);
			if (!is1PMode)SendMoves(player2, player2Keys);
		}
		if (IsBothReady()){
			isFightStarted = true;
		}
	}

	private void SendMoves(GameObject player, KeyCode[] keys){
		for (int i = 0; i < keys.Length; i++){
			if (Input.GetKeyDown(keys[i]))player.SendMessage("nextInput", moves[i]);
		}
	}

	private bool IsBothReady(){
		return player1.GetComponent<PlayerScript>().isReadyToFight && player2.GetComponent<PlayerScript>().isReadyToFight;
	}

	/// <summary>
	/// nextOutput plays slot (beatCounter + 1) % 4 of the counter the players mirror, so it is sent
	/// before the counter moves on: slot 0 plays with firstOutput, then slots 1, 2 and 3.
	/// </summary>
	IEnumerator Beat () {
		while (true){
			yield return new WaitForSeconds(BEAT_TIME);
			//The beat stops when a player dies
			if (p1Dead || p2Dead)yield break;
			if (is1PMode)player2.SendMessage("nextCPUInput");
			if (isActionMode && externalBeatCounter == 3){
				//Slot 3 has played: new moves are queued
				isActionMode = false;
				ResetPlayer(player1);
				ResetPlayer(player2);
			}else if (isActionMode){
				player1.SendMessage("nextOutput");
				player2.SendMessage("nextOutput");
			}
			externalBeatCounter = (externalBeatCounter + 1) % 4;
			if (!isActionMode && externalBeatCounter == 0 && isFightStarted && IsBothReady()){
				isActionMode = true;
				player1.SendMessage("firstOutput");
				player2.SendMessage("firstOutput");
			}
		}
	}

	private void ResetPlayer(GameObject player){
		player.GetComponent<PlayerScript>().ResetActions();
		player.GetComponent<PlayerScript>().isReadyToFight = false;
	}

	private void EndRound(){
		isRoundOver = true;
		DisplayActions display = displayActions.GetComponent<DisplayActions>();
		if (p1Dead && p2Dead){
			display.DisplayDraw();
		}else if (p2Dead){
			display.DisplayP1Win();
		}else{
			display.DisplayP2Win();
		}
		if (p1Dead)player1Lives--;
		if (p2Dead)player2Lives--;
		ShowLives();
		display.StartWaitToRestart();
	}

	private void ShowLives(){
		displayLives.GetComponent<DisplayLives>().player1Lives = player1Lives;
		displayLives.GetComponent<DisplayLives>().player2Lives = player2Lives;
	}
}
