using UnityEngine;

/// <summary>
/// Judges each player's shot on "Game" in the frame after the beat, when both players have made
/// that beat's move. The bullet leaves the shooter's cell and passes what canBulletPass passes.
/// </summary>
public class KillJudgement : MonoBehaviour {

	public bool doJudge;
	public bool doJudge2;

	private Actions direction;
	private Actions direction2;
	private int bulletY;
	private int bulletX;
	private int bulletY2;
	private int bulletX2;
	private Globals globals;
	private PlayerScript[] players;

	// Use this for initialization
	void Start () {
		globals = GameObject.Find("Globals").GetComponent<Globals>();
		players = new PlayerScript[]{GameObject.Find("Player1").GetComponent<PlayerScript>(), GameObject.Find("Player2").GetComponent<PlayerScript>()};
	}
	
	// Update is called once per frame
	void Update () {
		if (doJudge){
			Judge(bulletY, bulletX, direction);
			doJudge = false;
		}
		if (doJudge2){
			Judge(bulletY2, bulletX2, direction2);
			doJudge2 = false;
		}
	}

	//The bullet starts from SetBulletPos, so only the shooter's direction is kept
	public void SetPlayerPos(int y, int x, Actions direction){
		this.direction = direction;
	}

	public void SetBulletPos(int y, int x){
		bulletY = y;
		bulletX = x;
	}

	public void SetPlayerPos2(int y, int x, Actions direction){
		direction2 = direction;
	}

	public void SetBulletPos2(int y, int x){
		bulletY2 = y;
		bulletX2 = x;
	}

	private void Judge(int y, int x, Actions direction){
		int stepY = 0;
		int stepX = 0;
		Effects streak = Effects.Nothing;
		switch (direction){
			case Actions.up:
				stepY = -1;
				streak = Effects.BulletStreakUp;
				break;
			case Actions.down:
				stepY = 1;
				streak = Effects.BulletStreakDown;
				break;
			case Actions.left:
				stepX = -1;
				streak = Effects.BulletStreakLeft;
				break;
			case Actions.right:
				stepX = 1;
				streak = Effects.BulletStreakRight;
				break;
		}
		y += stepY;
		x += stepX;
		while (CanBulletPass(y, x)){
			globals.ShowEffect(streak, y, x);
			y += stepY;
			x += stepX;
		}
		//Where it stops, a player in that cell is hit
		globals.ShowEffect(Effects.BulletHit, y, x);
		foreach (PlayerScript player in players){
			if (player.yPos == y && player.xPos == x){
				player.DealDamage();
			}
		}
	}

	private bool CanBulletPass(int y, int x){
		if (y < 0 || y >= globals.groundMatrix.GetLength(0) || x < 0 || x >= globals.groundMatrix.GetLength(1))return false;
		return globals.groundMatrix[y, x] == Items.Walkable || globals.groundMatrix[y, x] == Items.Obstacle2;
	}
}
