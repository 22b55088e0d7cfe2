/*
 * Drives the fight HUD each frame. Start hides every panel. Update then reads flags from
 * GameScript and DialougeScript: once dialogue ends it shows the instruction text and both action
 * grids, and paints each of the four grid slots with the texture for that player's queued action.
 * When GameScript reports a death, the dead player's grid is hidden and their PlayerScript is
 * disabled. Callers show the win and draw labels through the public Display methods.
 * StartWaitToRestart arms a two-second delay, after which Update shows the "press any key" prompt
 * once the effects parent has no children left.
 */
using UnityEngine;
using System.Collections;
using System;

public class DisplayActions : MonoBehaviour {

	public GameObject player1Script;
	public GameObject player2Script;
	public GameObject[] player1ActionsUI;
	public GameObject[] player2ActionsUI;
	/// <summary>
	/// Indexed by casting an Actions value, e.g. Actions.shoot (6) shows actionsTextures[6], so it
	/// needs a texture for every action including nothing.
	/// </summary>
	public Texture2D[] actionsTextures = new Texture2D[(int)Actions.numActions];
	//p1 actions
	private Actions[] player1ActionSet;
	//p2 actions
	private Actions[] player2ActionSet;
	//Action Begin?
	public bool isFightStarted;
	public bool isGameFinished;
	public bool isDialogueFinished;
	public GameObject dialogueScript;
	private bool p1win;
	private bool p2win;

	//Game Restart
	public bool isSomeoneDie;
	public bool isPlayer1Dead;
	public bool isPlayer2Dead;
	private bool waitToRestart;
	public GameObject effectParent;
	public GameObject game;

	// Use this for initialization
	void Start () {
		Screen.showCursor = false;
		isFightStarted = false;
		isGameFinished = false;
		isDialogueFinished = false;
		// Four slots match the length of PlayerScript.pActions. They hold Actions.nothing until
		// Update replaces them with the players' arrays.
		player1ActionSet = new Actions[4];
		player2ActionSet = new Actions[4];
		transform.FindChild("P1ActionGrid").gameObject.SetActive(false);
		transform.FindChild("P2ActionGrid").gameObject.SetActive(false);
		transform.FindChild("Instruction").gameObject.SetActive(false);
		transform.FindChild("WinTextP1").gameObject.SetActive(false);
		transform.FindChild("WinTextP2").gameObject.SetActive(false);
		transform.FindChild("Draw").gameObject.SetActive(false);
		transform.FindChild("PressAnyKey").gameObject.SetActive(false);
		if(effectParent == null){
			effectParent = GameObject.Find("Effects");
		}
		if(game == null){
			game = GameObject.Find("Game");
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The restart prompt needs both the finished delay and an empty effects parent, so a
		// bullet or blast effect still alive keeps the prompt hidden.
		if (waitToRestart && effectParent != null && effectParent.transform.childCount == 0){
			isGameFinished = true;
			transform.FindChild("PressAnyKey").gameObject.SetActive(true);
		}


		// Both flags are polled every frame instead of being pushed in by other scripts.
		isFightStarted = game.GetComponent<GameScript>().isFightStarted;
		isDialogueFinished = dialogueScript.GetComponent<DialougeScript>().isDialogueFinished;
		//Action Begin, Hide instuctions and show action.
		if (isDialogueFinished){	
			if (isFightStarted){
				transform.FindChild("Instruction").gameObject.SetActive(false);
			}else{
				transform.FindChild("Instruction").gameObject.SetActive(true);
			}
			transform.FindChild("P1ActionGrid").gameObject.SetActive(true);
			transform.FindChild("P2ActionGrid").gameObject.SetActive(true);
			// These draws run before the arrays are refetched below, so on the first frame after
			// dialogue they show the all-nothing arrays from Start.
			UpdateP1Actions(player1ActionSet);
			UpdateP2Actions(player2ActionSet);
		}else{
			transform.FindChild("Instruction").gameObject.SetActive(false);
		}
		//If player is dead
		if (game.GetComponent<GameScript>().p1Dead){
			// Disabling PlayerScript stops its Update, so that player's beat counter and mode flag
			// stop refreshing.
			transform.FindChild("P1ActionGrid").gameObject.SetActive(false);
			player1Script.GetComponent<PlayerScript>().enabled = false;
		}
		if (game.GetComponent<GameScript>().p2Dead){
			transform.FindChild("P2ActionGrid").gameObject.SetActive(false);
			player2Script.GetComponent<PlayerScript>().enabled = false;
		}
			
		// Arrays are reference types, so from here on these fields share each player's own
		// pActions array.
		player1ActionSet = player1Script.GetComponent<PlayerScript>().pActions;
		player2ActionSet = player2Script.GetComponent<PlayerScript>().pActions;
	}

	/// <summary>
	/// Needs at least four UI slots, each with a RawImage; slot i shows action i.
	/// </summary>
	private void UpdateP1Actions(Actions[] p1actions){
		for (int i = 0; i < 4; i++){
			player1ActionsUI[i].GetComponent<UnityEngine.UI.RawImage>().texture = actionsTextures[(int)p1actions[i]];
		}
	}
	private void UpdateP2Actions(Actions[] p2actions){
		for (int i = 0; i < 4; i++){
			player2ActionsUI[i].GetComponent<UnityEngine.UI.RawImage>().texture = actionsTextures[(int)p2actions[i]];
		}
	}

	public void DisplayP1Win(){
		transform.FindChild("WinTextP1").gameObject.SetActive(true);
	}

	public void DisplayP2Win(){
		transform.FindChild("WinTextP2").gameObject.SetActive(true);
	}

	public void DisplayDraw(){
		transform.FindChild("Draw").gameObject.SetActive(true);
	}

	/// <summary>
	/// The coroutine only raises waitToRestart; Update does the rest once the effects are gone.
	/// </summary>
	public void StartWaitToRestart(){
		StartCoroutine("WaitToRestart");
	}

	/// <summary>
	/// The wait is measured in scaled game time.
	/// </summary>
	IEnumerator WaitToRestart() {
		yield return new WaitForSeconds(2.0f);
		waitToRestart = true;
	}
}
