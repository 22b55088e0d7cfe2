/*
 * These tests drive the whole game through Program.Run with scripted input lines. They capture the
 * text log that Engine.Output receives and check the order and count of logged events, then the
 * state of scene objects after the run. Play must come before any Find, Shown or Hearts call,
 * because those read objects that the run leaves in the scene. Some state outlasts a single run:
 * the round loop reads lives after one Play and expects one heart fewer after the next.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test types key lines into the example, as a player would, then reads what the game shows.
public class GameTests {

	//Title: the logo snaps, the text shows, Return loads; then the three lines of the dialogue
	private const string ToDialogue = "Return\nReturn\nReturn";
	/// <summary>
	/// Three more Return lines step past the dialogue's last line into the fight, where the
	/// Dialogue object is gone and the fight UI shows.
	/// </summary>
	private const string ToFight = ToDialogue + "\nReturn\nReturn\nReturn";

	/// <summary>
	/// Each argument becomes one input line, and a constant such as ToFight expands into several. A
	/// fresh StringWriter each call means the returned log holds only this run's output.
	/// </summary>
	private static string Play (params string[] lines) {
		StringWriter output = new StringWriter();
		Engine.Output = output;
		Program.Run(new StringReader(string.Join("\n", lines)));
		return output.ToString();
	}

	/// <summary>
	/// GameObject.Find returns null for a name with no active object, so this throws rather than
	/// returning null.
	/// </summary>
	private static T Find<T> (string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	private static bool Shown (string uiChild) {
		// FindChild searches only the direct children of UI. activeSelf reads the child's own
		// flag, not whether its parents are active too.
		return GameObject.Find("UI").transform.FindChild(uiChild).gameObject.activeSelf;
	}

	private static int Count (string output, string text) {
		// Counts matching lines, not occurrences: a line that holds the text twice adds one.
		return output.Split('\n').Count(line => line.Contains(text));
	}

	private static int Hearts (string prefix) {
		// Looks only for prefix0 to prefix2, so the result is 0 to 3. A heart that is missing or
		// inactive is not counted.
		return Enumerable.Range(0, 3).Count(i => GameObject.Find(prefix + i) != null);
	}

	//Each text is found after the one before it
	private static void InOrder (string output, params string[] texts) {
		int at = 0;
		foreach (string text in texts){
			// Ordinal search starting just past the previous match, so matches may not overlap.
			// For example "ab" then "b" in "ab": the second search starts at 2 and fails.
			at = output.IndexOf(text, at, StringComparison.Ordinal);
			Assert.True(at >= 0, text + " is missing or out of order");
			at += text.Length;
		}
	}

	[Fact]
	public void TitleLogoRisesTextBlinksAnyKeySnapsLogoReturnLoads () {
		string output = Play("6", "Space", "Return");
		// The colour must go from alpha 0 to 1 before the logo snaps to (0, 44), and both happen
		// before the scene load.
		InOrder(output, "Logo position (-7.0, -573.5, 0.0)", "AnyKeyText shown", "AnyKeyText colour RGBA(1.000, 1.000, 1.000, 0.000)",
			"AnyKeyText colour RGBA(1.000, 1.000, 1.000, 1.000)", "Logo position (0.0, 44.0, 0.0)", "scene DialogueScene loaded");
		Assert.NotNull(GameObject.Find("Game"));
	}

	[Fact]
	public void CreditsScrollLogoPast1020ThenPutItBack () {
		InOrder(Play("4", "F11", "11"), "Logo position (-7.0, 1022.0, 0.0)", "Logo position (-7.0, -577.0, 0.0)");
	}

	[Fact]
	public void F10OpensTheGamePage () {
		// The leading bracket matches the end of the log's time prefix.
		Assert.Contains("] open URL http", Play("F10"));
	}

	[Fact]
	public void ModeSwitchesOnlyOnChangeAndReachesPlayer2 () {
		// Starting in 1P: Up changes nothing, Down logs 2P, Down nothing, Up logs 1P, Down logs
		// 2P. That gives one 1P line and two 2P lines.
		string output = Play("UpArrow", "DownArrow", "DownArrow", "UpArrow", "DownArrow", ToFight, "3");
		Assert.Equal(1, Count(output, "ModeText text \">\\t1P Mode\\n\\n\\t2P Mode\""));
		Assert.Equal(2, Count(output, "ModeText text \"\\t1P Mode\\n\\n>\\t2P Mode\""));
		Assert.False(Find<GameScript>("Game").is1PMode);
		//No computer queues moves for Player2
		Assert.All(Find<PlayerScript>("Player2").pActions, action => Assert.Equal(Actions.nothing, action));
	}

	[Fact]
	public void QuitPromptOpensStaysOpenClosesAndQuits () {
		string output = Play("Escape", "Space", "N", "Y");
		// Space leaves the prompt open. N closes it, and the Y that follows does nothing because
		// the prompt is already closed.
		InOrder(output, "[  0.00] QuitText shown", "[  0.04] QuitText hidden");
		Assert.False(Engine.HasQuit);
		output = Play("Escape", "Space", "Y", "Return");
		Assert.True(Engine.HasQuit);
		// Return after the quit must log nothing, so the log ends on the quit line.
		Assert.EndsWith("] quit\n", output);
	}

	[Fact]
	public void DialogueStepsThenFightUIShows () {
		Play(ToDialogue, "Return", "Return", "2");
		DialougeScript dialogue = Find<DialougeScript>("Dialogue");
		Assert.Equal(dialogue.lines[2], dialogue.GetComponent<Text>().text);
		Assert.False(Shown("Instruction") || Shown("P1ActionGrid") || Shown("P2ActionGrid"));
		Assert.Equal(0, Find<GameScript>("Game").externalBeatCounter);
		Play(ToFight, "0.1");
		Assert.Null(GameObject.Find("Dialogue"));
		Assert.True(Shown("Instruction") && Shown("P1ActionGrid") && Shown("P2ActionGrid"));
	}

	[Fact]
	public void QueueFillsSlotsThenStartsOverAtSlot0 () {
		// Slots 0 to 3 take W, S, A and D. F wraps to slot 0, and G then overwrites it, so slot 0
		// ends as bomb.
		Play("DownArrow", ToFight, "W", "S", "A", "D", "F", "G", "0.1");
		string[] slots = Enumerable.Range(0, 4).Select(i => Find<RawImage>("P1Action" + i).texture.name).ToArray();
		Assert.Equal(new[]{"bomb", "down", "left", "right"}, slots);
	}

	[Fact]
	public void SlotsPlayOnceInOrderThenNewMovesAreQueued () {
		string output = Play("DownArrow", ToFight, "D", "W", "A", "S", "RightArrow", "RightArrow", "RightArrow", "RightArrow", "5");
		// Player1 starts at (1, -3). D goes to (2, -3), W to (2, -2), A to (1, -2) and S back to
		// (1, -3), each followed by its slot's background.
		InOrder(output, "Player1 position (2.0, -3.0, 0.0)", "GrayscaleEffect off", "NoiseEffect off", "Background0 shown",
			"Player1 position (2.0, -2.0, 0.0)", "Background1 shown",
			"Player1 position (1.0, -2.0, 0.0)", "Background2 shown",
			"Player1 position (1.0, -3.0, 0.0)", "Background3 shown",
			"GrayscaleEffect on", "NoiseEffect on", "Background3 hidden");
		//Its start cell, then one a slot
		Assert.Equal(5, Count(output, "Player1 position"));
		PlayerScript player1 = Find<PlayerScript>("Player1");
		Assert.False(Find<GameScript>("Game").isActionMode || player1.isReadyToFight);
		// After the last slot the queue is cleared, ready for new moves.
		Assert.All(player1.pActions, action => Assert.Equal(Actions.nothing, action));
	}

	[Fact]
	public void ComputerFillsItsQueueAndPlaysItsPlan () {
		Play(ToFight, "A", "A", "A", "A", "2.5");
		PlayerScript cpu = Find<PlayerScript>("Player2");
		Assert.True(cpu.isReadyToFight);
		Assert.DoesNotContain(Actions.nothing, cpu.pActions);
		//Player1 stays in the computer's line of fire, so its plan shoots first
		InOrder(Play(ToFight, "A", "A", "A", "A", "5"), "Player2 plays ShootSound", "Player1 sprite DeadSprite", "WinTextP2 shown");
	}

	[Fact]
	public void RoundEndsThenNextRoundHasOneHeartFewerUntilANewMatch () {
		//At most three rounds until a player has no life left
		for (int round = 0; round < 3; round++){
			Play("DownArrow", ToFight);
			int lives1 = Find<DisplayLives>("Lives").player1Lives;
			int lives2 = Find<DisplayLives>("Lives").player2Lives;
			//Both shoot along their row on slot 0: a draw
			string output = Play("DownArrow", ToFight, "F", "F", "F", "F", "K", "K", "K", "K", "5", "Space", ToDialogue, "0.1");
			InOrder(output, "Draw shown", "PressAnyKey shown", "scene DialogueScene loaded");
			// A player on their last life ends the match, and the next round starts again with
			// three hearts each.
			bool newMatch = lives1 == 1 || lives2 == 1;
			Assert.Equal(newMatch ? 3 : lives1 - 1, Hearts("P1Heart"));
			Assert.Equal(newMatch ? 3 : lives2 - 1, Hearts("P2Heart"));
			if (newMatch) return;
		}
		Assert.Fail("no new match after three draws");
	}

	[Fact]
	public void WalkGoesOneCellAndObstacleFenceAndEdgeBlockIt () {
		string output = Play("DownArrow", ToFight, "W", "W", "D", "F", "DownArrow", "DownArrow", "RightArrow", "RightArrow", "5");
		PlayerScript player1 = Find<PlayerScript>("Player1");
		PlayerScript player2 = Find<PlayerScript>("Player2");
		// The two W steps end at the top edge. D is blocked, which only turns the sprite.
		Assert.Equal((1, 1), (player1.xPos, player1.yPos));
		//Turned by the blocked step
		Assert.Equal("playerRight", player1.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal((10, 4), (player2.xPos, player2.yPos));
		Assert.Equal(1, Count(output, "Player1 plays BlockSound"));
		Assert.Equal(2, Count(output, "Player2 plays BlockSound"));
	}

	[Fact]
	public void ShotAcrossObstacle2KillsTheOtherPlayer () {
		Play("DownArrow", ToFight);
		int lives1 = Find<DisplayLives>("Lives").player1Lives;
		int lives2 = Find<DisplayLives>("Lives").player2Lives;
		// Player1 fires along its row across obstacle 2, and Player2's shots hit nothing.
		string output = Play("DownArrow", ToFight, "F", "F", "F", "F", "L", "L", "L", "L", "3");
		InOrder(output, "Player1 plays ShootSound", "Player2 plays DieSound", "Player2 sprite DeadSprite", "WinTextP1 shown");
		Assert.False(Find<GameScript>("Game").p1Dead);
		Assert.Equal(lives1, Find<DisplayLives>("Lives").player1Lives);
		Assert.Equal(lives2 - 1, Find<DisplayLives>("Lives").player2Lives);
	}

	[Fact]
	public void ObstacleOrFenceStopsAShot () {
		string output = Play("DownArrow", ToFight,
			"W", "D", "F", "S", "UpArrow", "LeftArrow", "K", "DownArrow", "5",
			"S", "D", "F", "A", "DownArrow", "LeftArrow", "K", "RightArrow", "5");
		GameScript game = Find<GameScript>("Game");
		Assert.False(game.p1Dead || game.p2Dead);
		// Each of the two runs stops one shot at each cell.
		Assert.Equal(2, Count(output, "BulletHit position (5.0, -2.0, 0.0)"));
		Assert.Equal(2, Count(output, "BulletHit position (5.0, -4.0, 0.0)"));
	}

	[Fact]
	public void BombStopsShotsThenGoesOffFourActionBeatsLaterAndKillsWithinTwoCells () {
		string output = Play("DownArrow", ToFight,
			"G", "W", "W", "D", "LeftArrow", "LeftArrow", "K", "K", "5",
			"D", "D", "D", "D", "RightArrow", "RightArrow", "RightArrow", "RightArrow", "5");
		//Player1 two rows above its bomb. Slots 1 to 3 of the first round, then slot 0 of the second
		InOrder(output, "Bomb shown", "GrayscaleEffect on", "Blast position (1.0, -3.0, 0.0)", "Player1 sprite DeadSprite", "WinTextP2 shown");
		//Player2's two shots along the row stop at the bomb that Player1 has left
		Assert.Equal(2, Count(output, "BulletHit position (1.0, -3.0, 0.0)"));
		string blast = output.Split('\n').First(line => line.EndsWith("Blast shown"));
		// The first eight characters are the log's time prefix, so Background0 must show at the
		// same time as the blast.
		Assert.Contains(blast.Substring(0, 8) + " Background0 shown", output);
		GameScript game = Find<GameScript>("Game");
		Assert.True(game.p1Dead);
		Assert.False(game.p2Dead);
	}
}
