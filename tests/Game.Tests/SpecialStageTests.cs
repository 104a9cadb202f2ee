/*
 * Plays the tutorial, the final stage and the ending through TestGame, mostly by waiting on
 * conditions with Until and fighting with Fight. Text boxes are read from the first object tagged
 * TextBox. Page fetches the expected wording from the game's own SCR_script, so the checks follow
 * the script rather than copies of its text. The tutorial test drives itself in a loop that reacts
 * to whichever box or defence step is current.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpecialStageTests
{
	static bool BoxOpen => GameObject.FindGameObjectsWithTag("TextBox").Length > 0;
	static string Box => GameObject.FindGameObjectsWithTag("TextBox")[0].GetComponent<GUIText>().text;
	static string Page(int id) => TestGame.Main.GetComponent<SCR_script>().getText(11, id);

	[Fact]
	public void TheTutorialTeachesEachDefenceInTurnThenStageOneStarts()
	{
		using var game = new TestGame();
		game.Do("wait 2");
		game.Click(39);
		// A first run's Start Game opens the tutorial as level 0 and saves progress 1 right away,
		// and no defence may be placed yet.
		game.Until(() => BoxOpen, 8);
		Assert.Equal(0, TestGame.Main.level);
		Assert.Contains("progress\t1", File.ReadAllText(game.prefs));
		SCR_input input = TestGame.Main.GetComponent<SCR_input>();
		Assert.Equal(new[] { false, false, false }, input.defenceAllowed);
		GameObject dome = TestGame.Dome;
		// Continue in the pause menu turns no page
		game.Do("key Pause", "wait 0.5");
		game.Click(10);
		Assert.Equal(Page(200), Box);

		var pages = new System.Collections.Generic.List<string>();
		int[] unlockedAt = { 233, 250, 272 };
		// Runs until the tutorial hands over to stage 1 or 800 rounds pass, either answering the
		// open box or doing the step the tutorial waits for; each new box text is recorded once,
		// in order.
		for (int i = 0; i < 800 && TestGame.Main.level == 0; i++)
		{
			if (BoxOpen)
			{
				if (pages.LastOrDefault() != Box) pages.Add(Box);
				Assert.Single(GameObject.FindGameObjectsWithTag("TextBox"));
				// left open, page 210 gives way to page 220
				if (Box == Page(210))
				{
					game.Until(() => Box == Page(220), 8);
					continue;
				}
				Assert.False(TestGame.Ninja.alive && Box == Page(233), "the ninja waits while a box asks");
				// k is the position of the showing page among 233, 250 and 272, or -1 for any
				// other page; on page 250, for example, k is 1 and only the second defence may be
				// allowed.
				int k = Array.IndexOf(unlockedAt, Array.Find(new[] { 233, 250, 272 }, id => Page(id) == Box));
				if (k >= 0) Assert.Equal(Enumerable.Range(0, 3).Select(d => d == k), input.defenceAllowed);
				if (Box == Page(280)) Assert.All(input.defenceAllowed, Assert.True);
				game.Do("wait 0.4", "click 0.5 0.5");
				continue;
			}
			int allowed = Array.IndexOf(input.defenceAllowed, true);
			if (allowed == TestGame.Field<int>(TestGame.Controller.GetComponent<SCR_tutorial>(), "tCurrent") && TestGame.Field<int>(TestGame.Ninja, "orbTotal") > 0)
			{
				// a defence out of turn does nothing; the one asked for moves the tutorial on
				int placed = TestGame.Ninja.getDefencesPlaced();
				// (allowed + 1) % 3 + 1 names a defence key other than the allowed one: for
				// allowed 0 it gives Defence2, and for allowed 2 it gives Defence1.
				game.Do("key Defence" + ((allowed + 1) % 3 + 1), "wait 1");
				Assert.Equal(placed, TestGame.Ninja.getDefencesPlaced());
				// Each defence is taught at its own point, x 3, 0 or -3 for defences 0 to 2, where
				// the ninja is held for 3 seconds before the right key is pressed.
				game.Touch(new Vector3(3 - 3 * allowed, 0, 3), 3);
				game.Do("key Defence" + (allowed + 1));
				game.Until(() => BoxOpen, 5);
			}
			else game.Fight(() => BoxOpen, 0.6f, false);
		}
		int[] ids = { 200, 201, 210, 220, 230, 231, 232, 233, 240, 245, 250, 260, 261, 270, 271, 272, 280, 285, 290, 291, 292, 293 };
		Assert.Equal(ids.Select(Page), pages);
		Assert.Equal(4, TestGame.Field<int>(TestGame.Controller.GetComponent<SCR_tutorial>(), "waveCurrent"));
		// the dome holds in the tutorial
		int hp = TestGame.Field<int>(dome.GetComponent<SCR_enemyTarget>(), "hp");
		dome.GetComponent<SCR_enemyTarget>().hit(99999, Vector3.zero);
		Assert.Equal(hp, TestGame.Field<int>(dome.GetComponent<SCR_enemyTarget>(), "hp"));

		string next = game.Do("wait 3");
		Assert.Contains("-- scene 2 (stage)", next);
		Assert.Contains("STAGE 1:  THE OUTSKIRTS", next);
		Assert.Equal(1, TestGame.Main.level);
	}

	[Theory]
	[InlineData(0, 3)]
	[InlineData(1, 5)]
	public void TheFinalMissionsGuardiansDropInAndItsCountdownBringsDownTheBarrier(int difficulty, int guardians)
	{
		using var game = new TestGame(TestGame.Saved(9, 0, $"difficulty {difficulty};levelsUnlockedHard 9;upgrade3 6;upgrade4 6"));
		string o = game.StartStage();
		TestGame.Dome.GetComponent<SCR_enemyTarget>().setMaxHP(1000000);
		game.Until(() => TestGame.Enemies.Length == guardians, 4);
		Assert.All(TestGame.Enemies, e => Assert.StartsWith("robotG", e.name));
		Assert.All(TestGame.Enemies, e => Assert.Equal(5.5f, new Vector2(e.transform.position.x, e.transform.position.z).magnitude, 1));
		Assert.False(TestGame.Level.timerOn);
		o += game.Until(() => TestGame.Level.timerOn, 8);
		Assert.Contains("text \"1:00\"", o);
		// The barrier drops within 62 seconds of the timer starting at 1:00, and each guardian's
		// own barrier goes down with it.
		o = game.Until(() => !TestGame.Level.barrierOn, 62);
		Assert.Contains("text \"0:01\"", o);
		Assert.All(TestGame.Enemies, e => Assert.False(TestGame.Field<bool>(e.GetComponent<SCR_enemy>(), "barrierOn")));
		// The hard run stops here; the normal run goes on to clear the stage and reach the ending
		// scene by option 13.
		if (difficulty == 1) return;

		o = game.Fight(() => TestGame.Enemies.Length == 0, 200);
		o += game.Until(() => TestGame.All<SCR_option>().Any(op => op.id == 13), 40);
		Assert.Contains("text \"STAGE  9  COMPLETE!\"", o);
		Assert.Contains("text \"Enemies defeated:\"", o);
		Assert.DoesNotContain("BONUS XP", o);
		Assert.Contains("-- scene 1 (ending)", game.Click(13) + game.Do("wait 1"));
	}

	[Fact]
	public void TheEndingPlaysTheSoldiersCutsceneThenTheHideoutShowsHardDifficulty()
	{
		using var game = new TestGame(TestGame.Saved(9, 0, "progress 10;infoReady0 30"));
		game.Do("wait 1");
		// what Continue after stage 9 does
		TestGame.Main.gotoScene = 1;
		TestGame.Main.fadeOut(0);
		string o = game.Until(() => TestGame.All<SCR_soldier>().Length > 0, 2) + game.Do("wait 0.1");
		Assert.Contains("-- scene 1 (ending)", o);
		SCR_soldier soldier = TestGame.All<SCR_soldier>()[0];
		Assert.Equal(new Vector3(0.8f, 0, -3.62f), soldier.transform.position);
		// By the time the first box opens, the soldier has walked from its start point to z -1.34.
		o += game.Until(() => BoxOpen, 5);
		Assert.Contains("text \"MISSION COMPLETE\"", o);
		Assert.Equal(-1.34f, soldier.transform.position.z, 3);
		o += game.Do("wait 0.5", "click 0.5 0.5", "wait 0.5", "click 0.5 0.5", "wait 1");
		Assert.Equal(new Vector3(2.02f, 0, -0.57f), soldier.transform.position);
		o += game.Until(() => BoxOpen, 4);
		o += game.Do("wait 0.5", "click 0.5 0.5", "wait 0.5", "click 0.5 0.5", "wait 4");
		// Box lines are compared without their trailing position text, and page text is compared
		// with its newlines written as " / ", as the output prints them; the first four boxes must
		// be pages 300, 301, 310 and 311.
		Assert.Equal(new[] { 300, 301, 310, 311 }.Select(id => "box \"" + Page(id).Replace("\n", " / ") + "\""),
			o.Split('\n').Where(l => l.StartsWith("box ")).Select(l => l.Substring(0, l.LastIndexOf(" at "))).Take(4));
		Assert.Contains("-- scene 3 (menu)", o);
		Assert.Contains("box \"HARD DIFFICULTY OPEN", o);
	}
}
