using UnityEngine;

/// <summary>
/// The board on "Globals": groundMatrix[row y, column x], the players' and the bomb's places on it,
/// and the effects, which live a short time under "Effects".
/// </summary>
public class Globals : MonoBehaviour {

	public Items[,] groundMatrix;
	//-1 while no bomb is on the board
	public int bombX;
	public int bombY;

	private const float TILE_DISTANCE = 1f;
	private const float EFFECT_TIME = 0.5f;
	//A cell's character stands at the index of its Items value
	private const string CELLS = ".#12*o|-";
	private static readonly string[] board = {
		"...........",
		"..#.....#..",
		".....#.....",
		"...o...o...",
		".....|.....",
		".-.......-.",
		"..........."
	};
	private PlayerScript[] players;
	private GameObject game;
	private GameObject bomb;
	private Transform effectParent;
	private int lastBeat;
	private int bombBeats;

	void Awake () {
		groundMatrix = new Items[board.Length, board[0].Length];
		for (int y = 0; y < board.Length; y++){
			for (int x = 0; x < board[y].Length; x++){
				groundMatrix[y, x] = (Items)CELLS.IndexOf(board[y][x]);
			}
		}
		bombX = -1;
		bombY = -1;
	}

	// Use this for initialization
	void Start () {
		players = new PlayerScript[]{GameObject.Find("Player1").GetComponent<PlayerScript>(), GameObject.Find("Player2").GetComponent<PlayerScript>()};
		game = GameObject.Find("Game");
		bomb = transform.FindChild("Bomb").gameObject;
		effectParent = GameObject.Find("Effects").transform;
		DrawPlayer();
	}
	
	// Update is called once per frame
	void Update () {
		// The counter moves on each beat. The action beat that placed the bomb is counted first,
		// so the bomb goes off on the fourth one after it.
		GameScript gameScript = game.GetComponent<GameScript>();
		if (gameScript.externalBeatCounter != lastBeat){
			lastBeat = gameScript.externalBeatCounter;
			if (gameScript.isActionMode && bombX != -1 && ++bombBeats > 4){
				Blast();
			}
		}
	}

	public void DrawPlayer(){
		foreach (PlayerScript player in players){
			player.transform.localPosition = CellPosition(player.yPos, player.xPos);
		}
	}

	/// <summary>
	/// Called right after PlayerScript writes Items.Bomb into the player's cell, so the new bomb is
	/// the Bomb cell that is not the one already recorded. It takes the place of that one.
	/// </summary>
	public void DrawBombs(){
		for (int y = 0; y < groundMatrix.GetLength(0); y++){
			for (int x = 0; x < groundMatrix.GetLength(1); x++){
				if (groundMatrix[y, x] == Items.Bomb && (y != bombY || x != bombX)){
					if (bombX != -1 && groundMatrix[bombY, bombX] == Items.Bomb)groundMatrix[bombY, bombX] = Items.Walkable;
					bombY = y;
					bombX = x;
				}
			}
		}
		bombBeats = 0;
		bomb.transform.localPosition = CellPosition(bombY, bombX);
		bomb.SetActive(true);
	}

	public void ShowEffect(Effects effect, int y, int x){
		GameObject effectObj = new GameObject(effect.ToString());
		effectObj.transform.parent = effectParent;
		effectObj.transform.localPosition = CellPosition(y, x);
		Destroy(effectObj, EFFECT_TIME);
	}

	//Hits every player within two cells of the bomb in both directions
	private void Blast(){
		ShowEffect(Effects.Blast, bombY, bombX);
		foreach (PlayerScript player in players){
			if (Mathf.Abs(player.xPos - bombX) <= 2 && Mathf.Abs(player.yPos - bombY) <= 2){
				player.DealDamage();
			}
		}
		if (groundMatrix[bombY, bombX] == Items.Bomb){
			groundMatrix[bombY, bombX] = Items.Walkable;
		}
		bombX = -1;
		bombY = -1;
		bomb.SetActive(false);
	}

	//Rows grow downward, one unit a tile
	private Vector3 CellPosition(int y, int x){
		return new Vector3(x * TILE_DISTANCE, -y * TILE_DISTANCE, 0);
	}
}
