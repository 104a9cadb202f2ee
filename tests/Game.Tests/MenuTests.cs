/*
 * Checks the menu scene through the TestGame driver. Each test starts a game from an empty save or
 * from one written by TestGame.Saved. It drives the game with typed commands and with clicks on
 * options found by id. It then reads the text printed for those commands, the fields of the
 * SCR_main tagged Main, and the prefs file as saved. Do and Click return only what their own
 * commands printed, so a screen is read from the output of the click or wait that drew it. A wait
 * follows most clicks so that scene changes and fades can finish.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void BootsToTheMainMenuAndOpensOptions()
	{
		// With no file given, TestGame writes an empty prefs file, so this is a first run: Start
		// Game has id 39 and there is no Tutorial, while the save with progress 1 below shows ids
		// 30 and 31.
		using var game = new TestGame();
		string menu = game.Do("wait 2", "screen");
		Assert.Contains("-- scene 3 (menu)", menu);
		Assert.Contains("text \"MAIN MENU\"", menu);
		Assert.Contains("option 39 \"Start Game\"", menu);
		Assert.Contains("option 32 \"Options\"", menu);
		Assert.DoesNotContain("Tutorial", menu);

		string options = game.Do("click 0.6 0.55", "wait 1", "screen");
		// The output also holds what the click and the wait printed, so it is cut at the echoed
		// screen command; this way the MAIN MENU check sees only the redrawn screen.
		options = options.Substring(options.IndexOf("> screen"));
		Assert.Contains("text \"OPTIONS\"", options);
		Assert.Contains("option 25 \"Control:  Touch\"", options);
		Assert.Contains("option 26 \"Sound:  On\"", options);
		Assert.Contains("option 33 \"Wipe Data\"", options);
		Assert.DoesNotContain("MAIN MENU", options);

		using var played = new TestGame(TestGame.Saved(1));
		menu = played.Do("wait 2", "screen");
		Assert.Contains("option 30 \"Start Game\"", menu);
		Assert.Contains("option 31 \"Tutorial\"", menu);
	}

	[Fact]
	public void OptionsToggleShowTheirTextAndAreSaved()
	{
		using var game = new TestGame();
		game.Do("wait 2");
		game.Click(32);
		game.Do("wait 1");
		Assert.Contains("Hold on the ground", game.Do("screen"));
		string toggled = game.Click(25);
		Assert.Contains("option 25 \"Control:  Lock\"", toggled);
		Assert.Contains("The ninja follows the pointer.", toggled);
		Assert.Contains("option 26 \"Sound:  Off\"", game.Click(26));
		Assert.False(TestGame.Main.fxOn);
		Assert.Equal(0f, TestGame.Main.GetComponents<AudioSource>()[0].volume);
		// Settings are saved as numbers, one tab-separated key and value per line, the same form
		// Saved writes: Lock is stored as controlType 0 and Off as soundState 1.
		string saved = File.ReadAllText(game.prefs);
		Assert.Contains("controlType\t0", saved);
		Assert.Contains("soundState\t1", saved);
		// difficulty only once the game is finished
		Assert.DoesNotContain("Difficulty", game.Do("screen"));
	}

	[Fact]
	public void DifficultySendsTheStageBackToOneAndRemarksTheMap()
	{
		// Progress 10 in the extra keys is what puts Difficulty in the options list, which the
		// empty save of the test above lacks; levelsUnlocked stays at 9.
		using var game = new TestGame(TestGame.Saved(9, 0, "progress 10;level 6"));
		game.Do("wait 2");
		game.Click(32);
		Assert.Contains("option 27 \"Difficulty:  Normal\"", game.Do("wait 1"));
		Assert.Contains("option 27 \"Difficulty:  Hard\"", game.Click(27));
		Assert.Equal(1, TestGame.Main.difficulty);
		Assert.Equal(1, TestGame.Main.level);
		Assert.Contains("level\t1", File.ReadAllText(game.prefs));
		// on hard only stage 1 is open
		game.Click(41);
		game.Do("wait 1");
		game.Click(30);
		Assert.Contains("STAGE 1:", game.Do("wait 2"));
		// The save has no levelsUnlockedHard key, and pressing on toward stage 2 neither shows it
		// nor changes the level.
		Assert.DoesNotContain("STAGE 2:", game.Click(50, 1) + game.Do("wait 1"));
		Assert.Equal(1, TestGame.Main.level);

		// back on normal in the same visit, a stage locked on hard lights when chosen
		game.Click(41);
		game.Do("wait 1");
		game.Click(32);
		game.Do("wait 1");
		// Option 27 pressed again turns Hard back to Normal, where the nine unlocked stages apply,
		// so two presses take the map from stage 1 to stage 3.
		game.Click(27);
		game.Click(41);
		game.Do("wait 1");
		game.Click(30);
		game.Do("wait 2");
		Assert.Contains("STAGE 3:", game.Click(50, 1) + game.Click(50, 1));
		SCR_levelMarker marker = TestGame.All<SCR_levelMarker>().First(m => m.id == 3);
		game.Until(() => marker.transform.localScale.x > 6.4f, 8);
	}

	[Fact]
	public void WipeDataAsksAndErasesTheSavedData()
	{
		using var game = new TestGame(TestGame.Saved(4, 5000));
		game.Do("wait 2");
		game.Click(32);
		game.Do("wait 1");
		string ask = game.Click(33) + game.Do("wait 1");
		Assert.Contains("text \"WIPE DATA\"", ask);
		Assert.Contains("option 34 \"Yes\"", ask);
		Assert.Contains("option 41 \"No\"", ask);
		game.Click(41);
		Assert.Contains("MAIN MENU", game.Do("wait 1"));
		Assert.Equal(5000, TestGame.Main.xp);

		game.Click(32);
		game.Do("wait 1");
		game.Click(33);
		game.Do("wait 1");
		// Yes (34) erases the save and reloads the menu as on a first run, which shows by Start
		// Game being option 39 again.
		string fresh = game.Click(34) + game.Do("wait 2");
		Assert.Contains("-- scene 3 (menu)", fresh);
		Assert.Contains("option 39 \"Start Game\"", fresh);
		Assert.Equal(0, TestGame.Main.xp);
		Assert.Equal(0, TestGame.Main.progress);
		Assert.DoesNotContain("xp\t5000", File.ReadAllText(game.prefs));
	}

	[Fact]
	public void StageMapMovesWithinTheUnlockedStagesAndStartsOne()
	{
		// Level 2 in the extra keys opens the map on stage 2 although three stages are unlocked.
		using var game = new TestGame(TestGame.Saved(3, 0, "level 2"));
		game.Do("wait 2");
		game.Click(30);
		string map = game.Do("wait 2");
		Assert.Contains("option 40 \"STAGE 2:  NIGHT MARKET\"", map);
		Assert.Contains("text \"Melee robots join the attack\"", map);

		Assert.Contains("STAGE 3:", game.Click(50, 1));
		Assert.Equal(3, TestGame.Main.level);
		game.Click(50, 1);
		Assert.Equal(3, TestGame.Main.level);
		Assert.Contains("level\t3", File.ReadAllText(game.prefs));
		// the ninja walks to stage 3's marker, which then lights
		SCR_levelMarker marker = TestGame.All<SCR_levelMarker>().First(m => m.id == 3);
		game.Until(() => TestGame.All<SCR_mapMovement>().Any(m => Mathf.Abs(m.transform.position.x - marker.transform.position.x) < 0.01f && m.GetComponent<SCR_ninjaAnim>()), 5);
		game.Until(() => marker.transform.localScale.x > 6.4f, 2);

		// Three presses of the first option 50 go back from 3 to 1, and the third finds no lower
		// stage.
		game.Click(50, 0);
		game.Click(50, 0);
		game.Click(50, 0);
		Assert.Equal(1, TestGame.Main.level);
		// Setting demoLimit to 2 caps how far the map moves even with stage 3 unlocked, so two
		// presses from 1 end at 2.
		TestGame.Main.demoLimit = 2;
		game.Click(50, 1);
		game.Click(50, 1);
		Assert.Equal(2, TestGame.Main.level);

		string start = game.Click(40) + game.Do("wait 2");
		Assert.Contains("-- scene 2 (stage)", start);
		Assert.Contains("STAGE 2:  NIGHT MARKET", start);

		// A first run's Start Game goes straight to the stage scene with level 0, the tutorial
		// that SpecialStageTests plays through.
		using var fresh = new TestGame();
		fresh.Do("wait 2");
		fresh.Click(39);
		Assert.Contains("-- scene 2 (stage)", fresh.Do("wait 2"));
		Assert.Equal(0, TestGame.Main.level);
	}

	[Fact]
	public void UpgradesCostXpAfterAConfirm()
	{
		// 2500 XP covers the 1000 XP cost of Soldier level 1 but not the 3000 XP of level 2, which
		// the checks below rely on.
		using var game = new TestGame(TestGame.Saved(2, 2500, "upgrade2 6"));
		game.Do("wait 2");
		game.Click(30);
		game.Do("wait 2");
		string page = game.Click(45) + game.Do("wait 2");
		Assert.Contains("text \"Page  1 / 3\"", page);
		Assert.Contains("text \"Soldier\"", page);
		Assert.Contains("text \"Cost:  1000 XP\"", page);
		Assert.Contains("text \"MAXED\"", page);
		Assert.Contains("option 102 \"Upgrade\" disabled", page);

		string confirm = game.Click(100);
		Assert.Contains("text \"Confirm Upgrade?\"", confirm);
		Assert.Contains("text \"Level  0  >>>  Level  1\"", confirm);
		game.Click(61);
		Assert.Equal(2500, TestGame.Main.xp);
		Assert.Contains("option 100 \"Upgrade\"", game.Do("screen"));

		game.Click(100);
		// Option 60 confirms: 2500 - 1000 leaves 1500 XP, and upgrade[0] becomes 1 and is saved as
		// upgrade0 1.
		Assert.Contains("box \"UPGRADED / Soldier", game.Click(60));
		Assert.Equal(1500, TestGame.Main.xp);
		Assert.Equal(1, TestGame.Main.upgrade[0]);
		Assert.Contains("upgrade0\t1", File.ReadAllText(game.prefs));
		// The centre click closes the UPGRADED box, after which the page is redrawn with level 2
		// priced at 3000, more than the 1500 XP left, so the option is disabled.
		string redrawn = game.Do("wait 1", "click 0.5 0.5");
		Assert.Contains("text \"Level  1\"", redrawn);
		Assert.Contains("text \"Cost:  3000 XP\"", redrawn);
		Assert.Contains("option 100 \"Upgrade\" disabled", redrawn);
		var cost = TestGame.All<SCR_text>().First(t => t.guiText.text == "Cost:  3000 XP");
		Assert.True(cost.guiText.color.g < 0.5f, "an upgrade out of reach shows its cost in red");

		Assert.Contains("text \"Page  2 / 3\"", game.Click(51, 1));
		// The two clicks' outputs are joined, so Page 3 / 3 may show after either press.
		Assert.Contains("text \"Page  3 / 3\"", game.Click(51, 0) + game.Click(51, 0));
	}

	[Fact]
	public void WaitingInfoBoxesOpenInTurnThenTheMapOpens()
	{
		// Two waiting info boxes in the save are shown at start-up in place of the main menu, one
		// per click; after both, every infoReady entry is 0 in memory and in the file.
		using var game = new TestGame(TestGame.Saved(3, 0, "infoReady0 2;infoReady1 3"));
		string first = game.Do("wait 3");
		Assert.Contains("box \"NEW STAGE OPEN / STAGE 2:", first);
		Assert.DoesNotContain("MAIN MENU", first);
		Assert.Contains("box \"NEW STAGE OPEN / STAGE 3:", game.Do("click 0.5 0.5", "wait 1"));
		string map = game.Do("click 0.5 0.5", "wait 2");
		Assert.Contains("option 40 \"STAGE 3:", map);
		Assert.All(TestGame.Main.infoReady, id => Assert.Equal(0, id));
		Assert.Contains("infoReady0\t0", File.ReadAllText(game.prefs));

		// The ending test starts from infoReady0 30 and shows the HARD DIFFICULTY OPEN box; here,
		// once that box is closed, the main menu shows rather than the map.
		using var hard = new TestGame(TestGame.Saved(9, 0, "infoReady0 30"));
		hard.Do("wait 3");
		string hideout = hard.Do("click 0.5 0.5", "wait 3");
		Assert.Contains("-- scene 3 (menu)", hideout);
		Assert.Contains("MAIN MENU", hideout);
	}

	[Fact]
	public void SavedProgressSurvivesARestart()
	{
		// No using here: the restarted game below is given this same prefs file and deletes it on
		// its own Dispose, so this game must not delete it first.
		var game = new TestGame(TestGame.Saved(4, 1234, "upgrade5 3;levelsUnlockedHard 2;difficulty 1;infoReady1 5"));
		game.Do("wait 2");
		SCR_main before = TestGame.Main;
		game.Click(32);
		game.Do("wait 1");
		game.Click(25);

		using var again = new TestGame(game.prefs);
		again.Do("wait 1");
		SCR_main after = TestGame.Main;
		Assert.NotSame(before, after);
		Assert.Equal(1234, after.xp);
		Assert.Equal(3, after.upgrade[5]);
		Assert.Equal(4, after.progress);
		Assert.Equal(4, after.levelsUnlocked);
		Assert.Equal(2, after.levelsUnlockedHard);
		Assert.Equal(1, after.difficulty);
		Assert.Equal(0, after.controlType);
		Assert.Equal(5, after.infoReady[1]);
	}
}
