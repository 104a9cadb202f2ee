/*
 * Runs stage 1 from a save with one stage cleared and checks the intro, how robots arrive, how
 * touches move the ninja and make it slash, and the XP and energy it earns. It also covers how
 * waves end, pausing, sound, and input while the application is in the background. StartStage
 * takes each game from the menu through the map to a live ninja. Fight taps the nearest robot that
 * the status command lists, so checks wait on conditions rather than fixed times.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
	// the XP counter's value
	static string Xp => TestGame.All<SCR_text>().First(t => t.group == 5 && Mathf.Abs(t.transform.position.x - 0.245f) < 0.01f).guiText.text;

	[Fact]
	public void AStageRunsItsIntroAndItsRobotsComeIn()
	{
		using var game = new TestGame(TestGame.Saved(1));
		string o = game.Do("wait 2") + game.Click(30) + game.Do("wait 2") + game.Click(40) + game.Do("wait 1.2");
		Assert.Contains("-- scene 2 (stage)", o);
		// terrain over the map and one ring more, the ninja, the dome and the ai
		Assert.Equal(8 * 7, TestGame.All<BoxCollider>().Length);
		// A ray cast down at x 15.75, beyond the walls at 9, with layer mask 256 still meets
		// ground at height 0.
		Assert.True(Physics.Raycast(new Vector3(15.75f, 10, 4), -Vector3.up, out RaycastHit ground, 20, 256));
		Assert.Equal(0, ground.point.y, 3);
		Assert.NotNull(TestGame.Player);
		Assert.Single(TestGame.All<SCR_dome>());
		Assert.Single(TestGame.All<SCR_ai>());
		// the intro camera: the ai first, then the ninja
		Transform cam = Camera.main.transform;
		// The follow camera script stays off during the intro: the camera first sits at (0, 3.6,
		// -4.5), then two seconds later at that same offset from the player, and the script is on
		// once the ninja lives.
		Assert.False(cam.GetComponent<SCR_cam>().enabled);
		Assert.True(Vector3.Distance(cam.position, new Vector3(0, 3.6f, -4.5f)) < 1, cam.position.ToString());
		o += game.Do("wait 2");
		Assert.True(Vector3.Distance(cam.position, TestGame.Player.transform.position + new Vector3(0, 3.6f, -4.5f)) < 1);
		o += game.Until(() => TestGame.Ninja.alive, 3);
		Assert.True(cam.GetComponent<SCR_cam>().enabled);
		Assert.Contains("text \"STAGE 1:  THE OUTSKIRTS\"", o);
		Assert.Contains("text \"Small robots gather at the edge of town\"", o);
		Assert.Contains("text \"GO!\"", o);
		Assert.Contains("text \"XP:\"", o);
		Assert.Equal("0", Xp);

		// robots come from the edge points, leap in, land inside the walls and go for a defence
		o += game.Until(() => TestGame.Enemies.Length > 0, 3);
		SCR_enemy robot = TestGame.Enemies[0].GetComponent<SCR_enemy>();
		Vector3 spawn = robot.transform.position;
		// Robots appear outside the walled area of 9 by 6.75, the same bounds Robot passes to
		// startUp, and can't be targeted until they land inside it.
		Assert.True(Mathf.Abs(spawn.x) > 9 || Mathf.Abs(spawn.z) > 6.75f);
		Assert.False(robot.targetable);
		game.Until(() => robot.transform.position.y > 1, 1);
		game.Until(() => robot.targetable, 8);
		Assert.True(Mathf.Abs(robot.transform.position.x) < 9 && Mathf.Abs(robot.transform.position.z) < 6.75f);
		game.Until(() => TestGame.Field<Transform>(robot, "target") != null, 3);
		Assert.Equal("Defence", TestGame.Field<Transform>(robot, "target").tag);
	}

	[Fact]
	public void TheNinjaRunsSlashesAndEarnsEnergyAndXp()
	{
		using var game = new TestGame(TestGame.Saved(1));
		game.StartStage();
		game.Touch(new Vector3(3, 0, 2), 2);
		// A touch on the ground moves the ninja there to within 0.8, and a touch far past the wall
		// at x 30 leaves it between 8 and 8.61.
		Assert.True(Vector3.Distance(TestGame.Player.transform.position, new Vector3(3, 0, 2)) < 0.8f);
		game.Touch(new Vector3(30, 0, 0), 3);
		Assert.InRange(TestGame.Player.transform.position.x, 8, 8.61f);

		// The lit renderers under the orb holder count the orbs: one at the start, two once energy
		// reads 200, and three after 1000 more.
		var orbs = TestGame.All<SCR_powerOrbHolder>()[0].transform.Cast<Transform>().Select(t => t.GetComponent<Renderer>()).ToArray();
		Assert.Equal(1, orbs.Count(r => r.enabled));
		string o = game.Fight(() => Xp != "0", 30);
		Assert.Matches("text \"\\+1[05]\"", o);
		// The first kill pays 10 or 15, and the counter shows whichever amount the popup showed.
		Assert.Equal(o.Contains("\"+15\"") ? "15" : "10", Xp);
		game.Until(() => TestGame.All<SCR_scrapMetal>().Length >= 5, 2);
		o = game.Fight(() => orbs.Count(r => r.enabled) == 2, 40);
		Assert.Equal(200, TestGame.Field<int>(TestGame.Ninja, "energy") / 100 * 100);
		TestGame.Ninja.addEnergy(1000);
		Assert.Equal(3, orbs.Count(r => r.enabled));

		// a held touch on a sturdy robot chains the second slash
		SCR_enemy crab = TestGame.Robot(3, new Vector3(0, 0, -7));
		game.Until(() => crab.targetable, 4);
		game.Touch(crab.transform.position, 1.5f);
		Assert.EndsWith("1", TestGame.Player.transform.Find("BONE_pelvis/BONE_spine_0/BONE_spine_1/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/MESH_katana").GetComponent<AudioSource>().clip.name);

		// in lock control the ninja follows the pointer with no button held, placing no defence
		using var locked = new TestGame(TestGame.Saved(1, 0, "controlType 0"));
		locked.StartStage();
		// With no button held, point alone walks the ninja to x 3, z 2 in lock control.
		locked.Do("point 3 2 2");
		Assert.True(Vector3.Distance(TestGame.Player.transform.position, new Vector3(3, 0, 2)) < 0.8f);
		Assert.Equal(0, TestGame.Ninja.getDefencesPlaced());
	}

	// Two melee robots (120 HP) side by side, one slash at the first: both go down with upgrades 3
	// and 4 (a second target, 120 damage), neither without.
	[Theory]
	[InlineData("upgrade3 1;upgrade4 1", false)]
	[InlineData("", true)]
	public void ExtraTargetsAndDamageFollowTheUpgrades(string upgrades, bool standing)
	{
		using var game = new TestGame(TestGame.Saved(1, 0, upgrades));
		game.StartStage();
		// Starting event 0 and then destroying every robot leaves only the two robots placed next,
		// 0.8 apart at z -6.5.
		TestGame.Controller.GetComponent<SCR_enemySpawner>().@event(0);
		foreach (GameObject e in TestGame.Enemies) Object.Destroy(e);
		SCR_enemy a = TestGame.Robot(1, new Vector3(-0.4f, 0, -6.5f)), b = TestGame.Robot(1, new Vector3(0.4f, 0, -6.5f));
		game.Until(() => a.targetable && b.targetable, 4);
		// A quarter-second touch gives one slash at robot a; half a second later, each robot still
		// targetable is still standing.
		game.Touch(a.transform.position, 0.25f);
		game.Do("wait 0.5");
		Assert.Equal(standing, a.targetable);
		Assert.Equal(standing, b.targetable);
	}

	[Fact]
	public void ClearingTheWavesCompletesTheStage()
	{
		using var game = new TestGame(TestGame.Saved(1));
		game.StartStage();
		// the wave's last kill in slow motion, then the next wave
		game.Fight(() => Time.timeScale < 1, 120);
		Assert.Equal(0.2f, Time.timeScale);
		string o = game.Until(() => Time.timeScale == 1, 2);
		o += game.Do("wait 5");
		Assert.Contains("text \"WAVE 2\"", o);
		Assert.True(TestGame.Ninja.alive);

		o = game.Fight(() => TestGame.All<SCR_option>().Any(op => op.id == 12), 300);
		Assert.Contains("text \"STAGE  1  COMPLETE!\"", o);
		foreach (string row in new[] { "Enemies defeated:", "XP gained:", "Defenses used:", "Soldiers KIA:", "Airstrikes:" })
			Assert.Contains("text \"" + row + "\"", o);
		// Clearing stage 1 pays 700 bonus XP on top of what the kills earned, hence more than 700
		// in all. It also saves stage 2 as unlocked, along with the waiting info box infoReady0 2
		// that the menu shows on return.
		Assert.Contains("text \"BONUS XP:  700\"", o);
		string saved = File.ReadAllText(game.prefs);
		Assert.Contains("levelsUnlocked\t2", saved);
		Assert.Contains("progress\t2", saved);
		Assert.Contains("infoReady0\t2", saved);
		Assert.Contains("xp\t" + TestGame.Main.xp, saved);
		Assert.True(TestGame.Main.xp > 700);

		o = game.Click(12) + game.Do("wait 3");
		Assert.Contains("-- scene 3 (menu)", o);
		Assert.Contains("box \"NEW STAGE OPEN / STAGE 2:", o);
		Assert.Contains("option 40 \"STAGE 2:", game.Do("click 0.5 0.5", "wait 2"));
	}

	[Fact]
	public void PauseStopsTimeAndOffersContinueRestartAndQuit()
	{
		using var game = new TestGame(TestGame.Saved(1));
		game.StartStage();
		string o = game.Do("key Pause");
		Assert.Contains("text \"PAUSED\"", o);
		Assert.Contains("text \"STAGE 1:  THE OUTSKIRTS\"", o);
		Assert.Contains("option 10 \"Continue\"", o);
		Assert.Contains("option 11 \"Restart Stage\"", o);
		Assert.Contains("option 12 \"Quit\"", o);
		// Pausing sets the time scale to 0, so a one-second wait leaves Time.time unchanged.
		Assert.Equal(0, Time.timeScale);
		float clock = Time.time;
		game.Do("wait 1");
		Assert.Equal(clock, Time.time);

		game.Do("key Pause");
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("Continue", game.Do("wait 1", "screen"));

		// the pause button of touch control, and Continue
		Assert.Contains("text \"PAUSED\"", game.Click(20));
		game.Click(10);
		game.Do("wait 1");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(new[] { 20 }, TestGame.All<SCR_option>().Select(op => op.id));

		game.Do("key Pause");
		o = game.Click(11) + game.Do("wait 1");
		Assert.Contains("-- scene 2 (stage)", o);
		Assert.Equal(1, Time.timeScale);

		// Restart runs the intro again, so the ninja must be alive before the pause for Quit; Quit
		// returns to the map on stage 1.
		game.Until(() => TestGame.Ninja.alive, 8);
		game.Do("key Pause");
		o = game.Click(12) + game.Do("wait 2");
		Assert.Contains("-- scene 3 (menu)", o);
		Assert.Contains("option 40 \"STAGE 1:", o);
	}

	[Fact]
	public void SoundFollowsTheCameraTimeAndTheSetting()
	{
		using var game = new TestGame(TestGame.Saved(1));
		AudioSource music = TestGame.Main.GetComponents<AudioSource>()[0];
		game.Do("wait 2");
		// The first AudioSource on Main plays music0 in the menu and music1 in a stage, at full
		// volume.
		Assert.Equal("music0", music.clip.name);
		game.StartStage();
		Assert.Equal("music1", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.Equal(1, music.volume);

		// robots landing play the impact sound, placed by the camera's distance
		var impact = TestGame.Controller.transform.Find("SND_impactLight");
		game.Until(() => TestGame.All<SCR_sound>().Any(s => s.transform.parent == impact && s.audio.isPlaying), 10);
		SCR_sound played = TestGame.All<SCR_sound>().First(s => s.transform.parent == impact && s.audio.isPlaying);
		Assert.InRange(played.audio.volume, 0.01f, 1);
		Assert.InRange(played.audio.pan, -1, 1);
		// For a point 8 to the right of the camera, getVolDist gives 0.5 as its first value and 1
		// as its second.
		Vector2 volDist = Camera.main.GetComponent<SCR_cam>().getVolDist(Camera.main.transform.position.x + 8);
		Assert.Equal(0.5f, volDist.x, 2);
		Assert.Equal(1, volDist.y, 2);
		// pitch follows half the time scale
		Time.timeScale = 0.5f;
		game.Do("wait 0.1");
		Assert.Equal(0.75f, played.audio.pitch, 3);
		Time.timeScale = 1;

		// soundState 1 is Off: after eight seconds of the stage no SCR_sound plays and the music
		// volume is 0.
		using var quiet = new TestGame(TestGame.Saved(1, 0, "soundState 1"));
		quiet.StartStage();
		quiet.Do("wait 8");
		Assert.DoesNotContain(TestGame.All<SCR_sound>(), s => s.audio.isPlaying);
		Assert.Equal(0, TestGame.Main.GetComponents<AudioSource>()[0].volume);
	}

	[Fact]
	public void InputWaitsWhileTheApplicationIsInTheBackground()
	{
		using var game = new TestGame(TestGame.Saved(1));
		game.StartStage();
		Vector3 start = TestGame.Player.transform.position;
		// OnApplicationPause true sent to every object makes the ninja ignore a one-second touch,
		// and false lets the same touch move it.
		Engine.SendToAll("OnApplicationPause", true);
		game.Touch(new Vector3(4, 0, 3), 1);
		Assert.Equal(start, TestGame.Player.transform.position);
		Engine.SendToAll("OnApplicationPause", false);
		game.Touch(new Vector3(4, 0, 3), 1);
		Assert.NotEqual(start, TestGame.Player.transform.position);
	}
}
