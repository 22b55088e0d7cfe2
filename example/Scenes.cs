// The engine's part that is not script: the two scenes, built in code as the engine would load
// them, with blank placeholder art (named sprites, textures and clips).
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	public static void Register () {
		Engine.RegisterScene("TitleScene", Title);
		Engine.RegisterScene("DialogueScene", Dialogue);
	}

	private static void Title () {
		GameObject title = Make("Title");
		//Below the screen, where the credits put it back
		Make("Logo", title).transform.localPosition = new Vector3(-7, -577, 0);
		GameObject anyKey = Label("AnyKeyText", "Press any key", null, false);
		anyKey.AddComponent<blinkText>();
		title.AddComponent<StartScript>().anykeyText = anyKey;
		Label("ModeText", ">\t1P Mode\n\n\t2P Mode").AddComponent<switchMode>();
		Make("ModeSelection").AddComponent<ModeSelection>();
		QuitPrompt();
	}

	private static void Dialogue () {
		GameObject game = Make("Game");
		GameScript gameScript = game.AddComponent<GameScript>();
		game.AddComponent<KillJudgement>();
		GameObject player1 = Player("Player1", 1, 3, Actions.right);
		GameObject player2 = Player("Player2", 9, 3, Actions.left);
		Make("Bomb", Make("Globals").AddComponent<Globals>().gameObject, false);
		GameObject effects = Make("Effects");
		GameObject dialogue = Label("Dialogue", "");
		dialogue.AddComponent<DialougeScript>().lines = new string[]{
			"Player1: This grid is too small for the two of us.",
			"Player2: Then let the beat decide.",
			"Queue four moves each, then watch them play out one a beat."
		};

		GameObject ui = Make("UI");
		DisplayActions display = ui.AddComponent<DisplayActions>();
		display.player1Script = player1;
		display.player2Script = player2;
		display.player1ActionsUI = Row(Make("P1ActionGrid", ui), "P1Action", 4, true);
		display.player2ActionsUI = Row(Make("P2ActionGrid", ui), "P2Action", 4, true);
		foreach (GameObject slot in display.player1ActionsUI) slot.AddComponent<RawImage>();
		foreach (GameObject slot in display.player2ActionsUI) slot.AddComponent<RawImage>();
		for (int i = 0; i < display.actionsTextures.Length; i++){
			display.actionsTextures[i] = new Texture2D { name = ((Actions)i).ToString() };
		}
		Label("Instruction", "Player1: W S A D walk, F shoot, G bomb. Player2: arrows walk, K shoot, L bomb.", ui);
		Label("WinTextP1", "Player1 wins!", ui);
		Label("WinTextP2", "Player2 wins!", ui);
		Label("Draw", "Draw!", ui);
		Label("PressAnyKey", "Press any key", ui);
		display.dialogueScript = dialogue;
		display.effectParent = effects;
		display.game = game;

		GameObject livesObj = Make("Lives");
		DisplayLives lives = livesObj.AddComponent<DisplayLives>();
		lives.player1script = player1;
		lives.player2script = player2;
		lives.player1Hearts = Row(livesObj, "P1Heart", 3, false);
		lives.player2Hearts = Row(livesObj, "P2Heart", 3, false);
		lives.dialogueScript = dialogue;

		GameObject grid = Make("Grid");
		grid.AddComponent<GridBackground>().gameScript = game;
		grid.GetComponent<GridBackground>().backgrounds = Row(grid, "Background", 4, false);

		GameObject camera = Make("Camera");
		camera.AddComponent<ToggleEffects>();
		camera.AddComponent<GrayscaleEffect>();
		camera.AddComponent<NoiseEffect>();
		QuitPrompt();

		gameScript.dialogueScript = dialogue;
		gameScript.displayActions = ui;
		gameScript.displayLives = livesObj;
	}

	private static GameObject Player (string name, int x, int y, Actions startDirection) {
		GameObject obj = Make(name);
		PlayerScript player = obj.AddComponent<PlayerScript>();
		player.xPos = x;
		player.yPos = y;
		player.startDirection = startDirection;
		player.playerLeft = new Sprite { name = "playerLeft" };
		player.playerRight = new Sprite { name = "playerRight" };
		player.playerUp = new Sprite { name = "playerUp" };
		player.playerDown = new Sprite { name = "playerDown" };
		player.DeadSprite = new Sprite { name = "DeadSprite" };
		player.WalkSound = new AudioClip { name = "WalkSound" };
		player.BlockSound = new AudioClip { name = "BlockSound" };
		player.ShootSound = new AudioClip { name = "ShootSound" };
		player.DieSound = new AudioClip { name = "DieSound" };
		obj.AddComponent<SpriteRenderer>().sprite = startDirection == Actions.left ? player.playerLeft : player.playerRight;
		obj.AddComponent<AudioSource>();
		return obj;
	}

	private static void QuitPrompt () {
		Make("Quit").AddComponent<QuitGameScript>().quitText = Label("QuitText", "Quit? Y / N", null, false);
	}

	private static GameObject Make (string name, GameObject parent = null, bool active = true) {
		GameObject obj = new GameObject(name);
		if (parent != null) obj.transform.parent = parent.transform;
		obj.SetActive(active);
		return obj;
	}

	private static GameObject Label (string name, string text, GameObject parent = null, bool active = true) {
		GameObject obj = Make(name, parent, active);
		obj.AddComponent<Text>().text = text;
		return obj;
	}

	//Children named prefix0, prefix1, ...
	private static GameObject[] Row (GameObject parent, string prefix, int count, bool active) {
		GameObject[] row = new GameObject[count];
		for (int i = 0; i < count; i++) row[i] = Make(prefix + i, parent, active);
		return row;
	}
}
