/*
 * Declares the grid enums shared by the game and the per-player controller. Each player queues
 * four Actions in pActions, and proceedOutput runs one slot per beat against the shared
 * Globals.groundMatrix. Moves are stopped by walls, fences and the map edge, bombs are written
 * into the player's cell, and shots are handed to KillJudgement. The beat counter and action mode
 * are copied from GameScript every frame, and the queue is cleared after the beat-3 slot in action
 * mode. For Player2 in 1P mode, ResetActions plans four moves by simulating positions in
 * CPU_ThinkAMove: each candidate action is weighted by how many times it is duplicated in a pool,
 * then one is picked at random.
 */
using UnityEngine;
using System;

/// <summary>
/// Values stored in each groundMatrix cell.
/// </summary>
public enum Items
{
	Walkable = 0,
	Obstacle,
	Player1,
	Player2,
	Bomb,
	Obstacle2,
	FenceVertical,
	FenceHorizontal
}

/// <summary>
/// numActions is not an action; its value (8) counts the others and sizes arrays such as the HUD
/// textures.
/// </summary>
public enum Actions
{
	nothing = 0, //Nothing
	up,//Up
	down,//Down
	left,//Left
	right,//Right
	bomb,//Bomb
	shoot,//Shoot
	noinput,
	numActions
}

public enum Effects
{
	Nothing = 0,
	BulletStreakUp,
	BulletStreakDown,
	BulletStreakLeft,
	BulletStreakRight,
	Blast,
	BulletHit
}

enum GameState
{
	Input = 0,
	Output
}

public class PlayerScript : MonoBehaviour {

	private GameObject globalObj;
	private GameObject game;
	private Globals globals;

	public int beatCounter;

	//Temporal add action
	private int actionIdx;
	/// <summary>
	/// One slot per beat of a four-beat round; DisplayActions reads this array directly.
	/// </summary>
	public Actions[] pActions = new Actions[4];
	/// <summary>
	/// Full CPU plan from CPU_ThinkMoves; pActions receives it one slot at a time.
	/// </summary>
	private Actions[] cpuActions = new Actions[4];
	//Game data
	public int health = 1;
	public int xPos;
	public int yPos;
	private int yBound;
	private int xBound;
	private const float TILE_DISTANCE = 1f;
	private bool isActionMode;
	public bool isReadyToFight;
	public bool isGameFinished;

	public Sprite playerLeft;
	public Sprite playerRight;
	public Sprite playerUp;
	public Sprite playerDown;
	public Sprite DeadSprite;
	public Actions startDirection;

	private Actions currentDirection = Actions.left;
	public AudioClip WalkSound;
	public AudioClip BlockSound;
	public AudioClip ShootSound;
	public AudioClip DieSound;

	/// <summary>
	/// Set only for Player2 in 1P mode; the CPU planner reads its xPos and yPos.
	/// </summary>
	private PlayerScript player1;

	// Use this for initialization
	void Start () {
		globalObj = GameObject.Find("Globals");
		globals = globalObj.GetComponent<Globals>();
		game = GameObject.Find("Game");
		//if is player 2 and is CPU mode, set player one script
		if (gameObject.name == "Player2" && (GameObject.Find("ModeSelection").GetComponent<ModeSelection>().is1PMode)){
			// ResetActions tests GameScript.is1PMode instead, so the two flags must agree or
			// planning runs with player1 unset.
			player1 = GameObject.Find("Player1").GetComponent<PlayerScript>();
		}
		actionIdx = 0;
		isActionMode = false;
		isGameFinished = false;
		currentDirection = startDirection;

		// Must run after game and player1 are assigned, because CPU planning reads both.
		ResetActions();
	}
	
	// Update is called once per frame
	void Update () {
		beatCounter = game.GetComponent<GameScript>().externalBeatCounter;
		isActionMode = game.GetComponent<GameScript>().isActionMode;
	}

	/// <summary>
	/// Clears all four slots and rewinds the input index. For the CPU it plans the whole round but
	/// copies only slot 0; later slots are copied by nextCPUInput.
	/// </summary>
	public void ResetActions(){
		for(int i = 0; i < 4; i++){
			pActions[i] = Actions.nothing;
		}
		actionIdx = 0;
		//If is CPU mode, think actions
		if (gameObject.name == "Player2" && game.GetComponent<GameScript>().is1PMode){
			CPU_ThinkMoves();
			nextCPUInputAfterReset();
		}
	}

	//Action -> Input
	private void nextInput(string input){
		// Slots fill in order, and the fourth input sets isReadyToFight. An unrecognised string
		// still uses up a slot and leaves it as it was. A call made while the index is 4 only
		// rewinds it to 0, so the next input overwrites slot 0.
		if (actionIdx < 4){
			if (input == "up"){
				pActions[actionIdx] = Actions.up;
			}else if(input == "down"){
				pActions[actionIdx] = Actions.down;
			}else if(input == "left"){
				pActions[actionIdx] = Actions.left;
			}else if(input == "right"){
				pActions[actionIdx] = Actions.right;
			}else if(input == "shoot"){
				pActions[actionIdx] = Actions.shoot;
			}else if(input == "bomb"){
				pActions[actionIdx] = Actions.bomb;
			}
			actionIdx++;
			if (actionIdx == 4){
				isReadyToFight = true;
			}
		}else{
			actionIdx = 0;
		}
	}

	/// <summary>
	/// Before the CPU is ready, random filler stands in for input. Once the fight starts, the
	/// planned action overwrites the slot for the coming beat.
	/// </summary>
	private void nextCPUInput(){
		Actions[] rand = new Actions []{Actions.up, Actions.down, Actions.left, Actions.right, Actions.shoot, Actions.bomb};
		// The slot for the next beat, e.g. beatCounter 2 gives slot 3 and beatCounter 3 gives slot
		// 0.
		int slot = (beatCounter + 1) % 4;
		if (actionIdx < 4){
			if (!isReadyToFight){
				pActions[actionIdx] = rand[UnityEngine.Random.Range(0,rand.Length)];
			}
			actionIdx++;
			if (actionIdx == 4 && !isReadyToFight){
				isReadyToFight = true;
			}
		}else{
			actionIdx = 0;
		}
		if (game.GetComponent<GameScript>().isFightStarted){
			pActions[slot] = cpuActions[slot];
		}
	}

	private void nextCPUInputAfterReset(){
		pActions[0] = cpuActions[0];
	}

	private void nextOutput(){
		//If player die, stop to take action
		if (this.name == "Player1" && game.GetComponent<GameScript>().p1Dead)return;
		else if (this.name == "Player2" && game.GetComponent<GameScript>().p2Dead)return;

		// Runs the slot for the coming beat, wrapping 3 back to 0.
		proceedOutput((beatCounter + 1) % 4);
	}

	/// <summary>
	/// Runs slot 0 directly, without the death check above.
	/// </summary>
	private void firstOutput(){
		proceedOutput(0);
	}

	/// <summary>
	/// The player's own cell is cleared first, back to the bomb if the bomb lies there, so a bomb
	/// stays in the cell being vacated and the old position does not keep a player value.
	/// </summary>
	private void proceedOutput(int slot){
		//Update map with no player
		globals.groundMatrix[yPos, xPos] = (yPos == globals.bombY && xPos == globals.bombX) ? Items.Bomb : Items.Walkable;
		//put a bomb

		if(pActions[slot] == Actions.bomb){
			// Written before the move. If the player stays in this cell, the player value written
			// below replaces Items.Bomb, and the first line restores it on a later output only if
			// globals.bombY and bombX point here.
			globals.groundMatrix[yPos, xPos] = Items.Bomb;
			//Draw a bomb on the floor
			globals.DrawBombs();
		}
		if (pActions[slot] == Actions.up){
			this.GetComponent<SpriteRenderer>().sprite = playerUp;
			currentDirection = Actions.up;
			// Row indices grow downward, so up decreases yPos. A blocked move still turns the
			// sprite and direction, so a later shot goes that way.
			if (!isObstacle(yPos - 1, xPos)){	
				yPos--;
				this.audio.PlayOneShot(WalkSound);
			}else{
				this.audio.PlayOneShot(BlockSound);
			}
			
		}else if (pActions[slot] == Actions.down){
			this.GetComponent<SpriteRenderer>().sprite = playerDown;
			currentDirection = Actions.down;
			if (!isObstacle(yPos + 1, xPos)){	
				yPos++;
				this.audio.PlayOneShot(WalkSound);
			}else{
				this.audio.PlayOneShot(BlockSound);
			}
		}else if (pActions[slot] == Actions.left){
			this.GetComponent<SpriteRenderer>().sprite = playerLeft;
			currentDirection = Actions.left;
			if (!isObstacle(yPos, xPos - 1)){	
				xPos--;
				this.audio.PlayOneShot(WalkSound);
			}else{
				this.audio.PlayOneShot(BlockSound);
			}
		}else if (pActions[slot] == Actions.right){
			this.GetComponent<SpriteRenderer>().sprite = playerRight;
			currentDirection = Actions.right;
			if (!isObstacle(yPos, xPos + 1)){	
				xPos++;
				this.audio.PlayOneShot(WalkSound);
			}else{
				this.audio.PlayOneShot(BlockSound);
			}
		}

		//Update map with player


		if(name == "Player1"){
			// Names other than Player1 or Player2 leave the new cell unmarked.
			globals.groundMatrix[yPos, xPos] = Items.Player1;
		}
		else if (name == "Player2"){
			globals.groundMatrix[yPos, xPos] = Items.Player2;
		}

		//Draw a player on the floor
		globals.DrawPlayer();


		//shoot a bullet
		if (pActions[slot] == Actions.shoot){
			//Kill judgement here
			this.audio.PlayOneShot(ShootSound);
			// The shot starts at the position after this beat's move and travels along
			// currentDirection; KillJudgement acts once its judge flag is raised.
			if (this.name == "Player1"){
				game.GetComponent<KillJudgement>().SetPlayerPos(yPos, xPos, currentDirection);
				game.GetComponent<KillJudgement>().SetBulletPos(yPos, xPos);
				game.GetComponent<KillJudgement>().doJudge = true;
			}else if (this.name =="Player2"){
				game.GetComponent<KillJudgement>().SetPlayerPos2(yPos, xPos, currentDirection);
				game.GetComponent<KillJudgement>().SetBulletPos2(yPos, xPos);
				game.GetComponent<KillJudgement>().doJudge2 = true;
			}

		}



		// After the slot for beat 3 in action mode, the queue is cleared for the next round.
		if(beatCounter == 3 && isActionMode){
			ResetActions();
		}
	}

	/// <summary>
	/// The map edge counts as an obstacle. Bombs and players do not, so walking into a cell marked
	/// Items.Player1 is allowed.
	/// </summary>
	private bool isObstacle(int y, int x){
		if (isOutOfIdx(y, x))return true;
		if (globals.groundMatrix[y, x] == Items.Obstacle || globals.groundMatrix[y, x] == Items.Obstacle2 || globals.groundMatrix[y, x] == Items.FenceHorizontal || globals.groundMatrix[y, x] == Items.FenceVertical){
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Bullets pass only Walkable and Obstacle2 cells; anything else, including a player's cell or
	/// the edge, stops them.
	/// </summary>
	private bool canBulletPass(int y, int x){
		if (isOutOfIdx(y, x))return false;
		if(globals.groundMatrix[y, x] == Items.Walkable || globals.groundMatrix[y, x] == Items.Obstacle2){
			return true;
		}else{
			return false;
		}
	}

	private bool isOutOfIdx(int y, int x){
		yBound = globals.groundMatrix.GetLength(0);
		xBound = globals.groundMatrix.GetLength(1);
		if (x < 0 || x >= xBound || y < 0 || y >= yBound){
			return true;
		}else{
			return false;
		}
	}

	private void setBeatCount(int beatCount){

	}

	/// <summary>
	/// Health starts at 1, so one hit kills. Each further hit drops it lower and runs DieSound and
	/// Die again.
	/// </summary>
	public void DealDamage(){
		health--;
		if (health <= 0){
			this.audio.PlayOneShot(DieSound);
			Die();
		}
	}

	/// <summary>
	/// The GameScript flag is what DisplayActions and nextOutput read to stop this player.
	/// </summary>
	private void Die(){
		if (this.name == "Player1"){
			game.GetComponent<GameScript>().p1Dead = true;
			this.gameObject.GetComponent<SpriteRenderer>().sprite = DeadSprite;
		}
		else if (this.name == "Player2"){
			game.GetComponent<GameScript>().p2Dead = true;
			this.gameObject.GetComponent<SpriteRenderer>().sprite = DeadSprite;
		}
		Debug.Log(this.gameObject.name + " died X(");
	}

	private void displayActions(){
		Debug.Log(pActions[0]);
		Debug.Log(pActions[1]);
		Debug.Log(pActions[2]);
		Debug.Log(pActions[3]);
	}

	/// <summary>
	/// Simulates from the real position and facing. The ref variables carry the simulated state
	/// across the four calls, so each choice follows from the one before.
	/// </summary>
	private void CPU_ThinkMoves(){
		int CPU_actionIdx = 0;
		Actions nextAction = Actions.nothing;
		int tempX = xPos;
		int tempY = yPos;
		Actions tempDirection = currentDirection;
		bool shotHuman = false;
		bool bombPlaced = false;
		Actions runDirection = Actions.left;
		// runDirection starts as left, which halves rightward approach weight until a later step
		// changes it.
		cpuActions[CPU_actionIdx++] = CPU_ThinkAMove(nextAction, ref tempY, ref tempX, ref tempDirection, ref shotHuman, ref bombPlaced, ref runDirection);
		cpuActions[CPU_actionIdx++] = CPU_ThinkAMove(nextAction, ref tempY, ref tempX, ref tempDirection, ref shotHuman, ref bombPlaced, ref runDirection);
		cpuActions[CPU_actionIdx++] = CPU_ThinkAMove(nextAction, ref tempY, ref tempX, ref tempDirection, ref shotHuman, ref bombPlaced, ref runDirection);
		cpuActions[CPU_actionIdx++] = CPU_ThinkAMove(nextAction, ref tempY, ref tempX, ref tempDirection, ref shotHuman, ref bombPlaced, ref runDirection);
	}

	/// <summary>
	/// Repeats make an action likelier, e.g. a pool of one up and five left picks left 5 times in
	/// 6.
	/// </summary>
	private void CPU_AddAction(ref System.Collections.Generic.List<Actions> pool, Actions action, int repeatNum){
		//put action in to action pool multiple times for algorithm
		for (int i = 0; i < repeatNum; i++){
			pool.Add(action);
		}
	}

	/// <summary>
	/// Bomb positions come from globals (bombX -1 means no bomb), while positions and facing are
	/// simulated.
	/// </summary>
	private Actions CPU_ThinkAMove(Actions nextAction, ref int tempY, ref int tempX, ref Actions tempDirection, ref bool shotHuman, ref bool bombPlaced, ref Actions runDirection){
		
		//desire state
		float forwardRate = 2f;
		// Weights: three shoot entries, thirty entries for the escape direction, and approach
		// entries of distance times forwardRate.
		int shootRate = 3;
		int evadeRate = 30;
		System.Collections.Generic.List<Actions> ActionList = new System.Collections.Generic.List<Actions>();
		
		if(globals.bombX != -1){
			Debug.Log("bomb has been detected!");
			//bomb detected, try to run
			if(globals.bombX - tempX > 0){
				// With a bomb present, the pool holds only runDirection thirty times, so the step
				// is that move unless the line-of-fire check below forces a shot.
				if(!isObstacle(tempY, tempX -1)){
					runDirection = Actions.left;
				}
				else {
					if(globals.bombY - tempY > 0){
						if(!isObstacle(tempY - 1, tempX)){
							runDirection = Actions.up;
						}
						else if(!isObstacle(tempY, tempX + 1)){
							runDirection = Actions.right;
						}
						else{
							runDirection = Actions.left;
						}
					}
					else{
						if(!isObstacle(tempY + 1, tempX)){
							runDirection = Actions.down;
						}else if(!isObstacle(tempY, tempX + 1)){
							runDirection = Actions.right;
						}
						else{
							runDirection = Actions.left;
						}
					}
				}
			}else if(!isObstacle(tempY, tempX + 1)){
				runDirection = Actions.right;
			}else {
					if(globals.bombY - tempY > 0){
						if(!isObstacle(tempY - 1, tempX)){
							runDirection = Actions.up;
						}
						else if(!isObstacle(tempY + 1, tempX)){
							runDirection = Actions.down;
						}
						else{
							runDirection = Actions.left;
						}
					}
					else{
						if(!isObstacle(tempY + 1, tempX)){
							runDirection = Actions.down;
						}else if(!isObstacle(tempY - 1, tempX)){
							runDirection = Actions.up;
						}
						else{
							runDirection = Actions.left;
						}
					}
			}
			CPU_AddAction(ref ActionList, runDirection, evadeRate);
		} // if not in bomb danger, then excute following operation
		else if(globals.bombX == -1){
			//Try to block the way
			if (!isObstacle(tempY, tempX -1)){
				// Each free neighbour is added once. For example, with player1 three columns left
				// and the left cell free, left gets 1 + 3 × 2 = 7 entries.
				ActionList.Add(Actions.left);
				//Try to get closer to player1
				if (player1.xPos - tempX < 0){
					runDirection = Actions.left;
					CPU_AddAction(ref ActionList, Actions.left, (int)(Mathf.Abs(player1.xPos - tempX) * forwardRate));
				}
			}
			if (!isObstacle(tempY, tempX +1)){
				ActionList.Add(Actions.right);
				//Try to get closer to player1
				if (player1.xPos - tempX > 0){
					//if in bomb danger zone then won't shoke following it
					if (runDirection == Actions.left){
						// At rate 0.5, a distance of 3 adds (int)1.5 = 1 entry and a distance of 1
						// adds none.
						forwardRate = 0.5f;
					}
					CPU_AddAction(ref ActionList, Actions.right, (int)(Mathf.Abs(player1.xPos - tempX) * forwardRate));
					forwardRate = 2f;
				}
			}
			if (!isObstacle(tempY - 1, tempX)){
				ActionList.Add(Actions.up);
				//Try to get closer to player1
				if (player1.yPos - tempY < 0){
					runDirection = Actions.up;
					CPU_AddAction(ref ActionList, Actions.up, (int)(Mathf.Abs(player1.yPos - tempY) * forwardRate));
				}
			}
			if (!isObstacle(tempY + 1, tempX)){
				ActionList.Add(Actions.down);
				//Try to get closer to player1
				if (player1.yPos - tempY > 0){
					//if in bomb danger zone then won't shoke following it
					if (runDirection == Actions.up){
						forwardRate = 0.5f;
					}
					CPU_AddAction(ref ActionList, Actions.down, (int)(Mathf.Abs(player1.yPos - tempY) * forwardRate));
					forwardRate = 2f;
				}
			}
			
		}

		//Try to shoot the player
		if (Mathf.Abs(player1.xPos - tempX) < 5 && Mathf.Abs(player1.yPos - tempY) < 5 && !bombPlaced && globals.bombX == -1){
			// Only when within 4 cells on both axes, no bomb is present or planned, and the facing
			// cell lets a bullet pass.
			switch (tempDirection){
				case Actions.up:
					if (canBulletPass(tempY - 1, tempX))CPU_AddAction(ref ActionList, Actions.shoot, shootRate);
					break;
				case Actions.down:
					if (canBulletPass(tempY + 1, tempX))CPU_AddAction(ref ActionList, Actions.shoot, shootRate);
					break;
				case Actions.left:
					if (canBulletPass(tempY, tempX - 1))CPU_AddAction(ref ActionList, Actions.shoot, shootRate);
					break;
				case Actions.right:
					if (canBulletPass(tempY, tempX + 1))CPU_AddAction(ref ActionList, Actions.shoot, shootRate);
					break;
			}
		}
		//Try to set the bomb near the player
		if (Mathf.Abs(player1.xPos - tempX) < 3 && Mathf.Abs(player1.yPos - tempY) < 3 && !bombPlaced && globals.bombX == -1){
			// Only within 2 cells on both axes and with no bomb present or planned.
			CPU_AddAction(ref ActionList, Actions.bomb, 2);
		}

		//Think an state
		if (ActionList.Count == 0){
			// Ensures Random.Range below has at least one entry; its upper bound is exclusive.
			Debug.Log("Error: no actions added");
			CPU_AddAction(ref ActionList, Actions.left, 1);
		}
		// May be overridden by the forced shot below.
		nextAction = ActionList[UnityEngine.Random.Range(0,ActionList.Count)];
		
		//Consider to shot the player
		if (!shotHuman){
			// Walks from the facing cell while bullets can pass. Player1's cell holds
			// Items.Player1, which stops bullets, so the player is usually matched by the check
			// after the loop as the first blocking cell.
			switch (tempDirection){
				case Actions.up:
					int currentPosY = tempY - 1;
					while (canBulletPass(currentPosY, tempX)){
						if (currentPosY == player1.yPos && tempX == player1.xPos){
							nextAction = Actions.shoot;
							Debug.Log("Can shoot him now UP");
						}
						currentPosY--;
					}
					if (currentPosY == player1.yPos && tempX == player1.xPos){
						nextAction = Actions.shoot;
						Debug.Log("Can shoot him now UP");
					}
					break;
				case Actions.down:
					currentPosY = tempY + 1;
					while (canBulletPass(currentPosY, tempX)){	
						if (currentPosY == player1.yPos && tempX == player1.xPos){
							nextAction = Actions.shoot;
							Debug.Log("Can shoot him now DOWN");
						}
						currentPosY++;
					}
					if (currentPosY == player1.yPos && tempX == player1.xPos){
						nextAction = Actions.shoot;
						Debug.Log("Can shoot him now DOWN");
					}
					break;
				case Actions.left:
					int currentPosX = tempX - 1;
					while (canBulletPass(tempY, currentPosX)){		
						if (tempY == player1.yPos && currentPosX == player1.xPos){
							nextAction = Actions.shoot;
							Debug.Log("Can shoot him now LEFT");
						}
						currentPosX--;
					}
					if (tempY == player1.yPos && currentPosX == player1.xPos){
						nextAction = Actions.shoot;
						Debug.Log("Can shoot him now LEFT");
					}
					break;
				case Actions.right:
					currentPosX = tempX + 1;
					while (canBulletPass(tempY, currentPosX)){		
						if (tempY == player1.yPos && currentPosX == player1.xPos){
							nextAction = Actions.shoot;
							Debug.Log("Can shoot him now RIGHT");
						}
						currentPosX++;
					}
					if (tempY == player1.yPos && currentPosX == player1.xPos){
						nextAction = Actions.shoot;
						Debug.Log("Can shoot him now RIGHT");
					}
					break;
			}
		}
		
		//Update the next state
		switch(nextAction){
				// Bomb and shoot leave the simulated position and facing unchanged.
				case Actions.left:
					tempX = tempX - 1;
					tempDirection = Actions.left;
					break;
				case Actions.right:
					tempX = tempX + 1;
					tempDirection = Actions.right;
					break;
				case Actions.up:
					tempY = tempY - 1;
					tempDirection = Actions.up;
					break;
				case Actions.down:
					tempY = tempY + 1;
					tempDirection = Actions.down;
					break;
		}
		//Avoid placing shot and bomb more than once
		if (nextAction == Actions.shoot){
			// shotHuman only disables the forced-shot override, while bombPlaced removes shoot and
			// bomb from later pools.
			shotHuman = true;
		}else if (nextAction == Actions.bomb){
			bombPlaced = true;
		}
		return nextAction;
	}
}
