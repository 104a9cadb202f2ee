/*
 * Plays whole fight scenarios through the TestGame harness. Each test starts a stage, places
 * robots and defences, and advances simulated time with Do and Until. It then reads private fields
 * by name to check HP, damage and counters. Quiet removes the stage's own robots, so every robot a
 * test checks is one it placed. The asserted numbers are the game's balance figures, so a change
 * to a defence's HP, damage or upgrade step must be matched here.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
	// A stage after GO with no robots coming, so each test brings its own.
	static TestGame Quiet(string saved = "")
	{
		// The saved string is passed straight to Saved; the tests use it to set upgrades and
		// controlType.
		var game = new TestGame(TestGame.Saved(1, 0, saved));
		game.StartStage();
		TestGame.Controller.GetComponent<SCR_enemySpawner>().@event(0);
		// Destroy only queues each robot, so the short wait lets frames run and remove them before
		// the test starts.
		foreach (GameObject e in TestGame.Enemies) Object.Destroy(e);
		game.Do("wait 0.1");
		return game;
	}

	/// <summary>
	/// Reads the private hp field on the object's SCR_enemyTarget. The GameObject overload reaches
	/// it through the transform, while robots keep hp on SCR_enemy itself.
	/// </summary>
	static int Hp(Component target) => TestGame.Field<int>(target.GetComponent<SCR_enemyTarget>(), "hp");
	static int Hp(GameObject target) => Hp(target.transform);
	static int Hp(SCR_enemy robot) => TestGame.Field<int>(robot, "hp");
	/// <summary>
	/// 9999 damage is far above any HP asserted in this file, so one call defeats a robot.
	/// </summary>
	static void Defeat(SCR_enemy robot) => robot.hit(9999, 0, Vector3.zero, 2, TestGame.Player, 0);

	[Fact]
	public void DefencesCostAnOrbAndKeepTheirDistance()
	{
		using var game = Quiet();
		// The soldier is expected 0.45 in front of the player. Only x and z are compared, to two
		// decimals, because it drops in from above.
		Vector3 front = TestGame.Player.transform.position + TestGame.Player.transform.forward * 0.45f;
		game.Do("key Defence1", "wait 1");
		SCR_soldier soldier = Assert.Single(TestGame.All<SCR_soldier>());
		Assert.Equal(front.x, soldier.transform.position.x, 2);
		Assert.Equal(front.z, soldier.transform.position.z, 2);
		// no orb left
		game.Do("key Defence3", "wait 2");
		Assert.Empty(TestGame.All<SCR_windBlast>());

		TestGame.Ninja.addEnergy(300);
		game.Do("key Defence2", "wait 1");
		// Energy alone places no torrent gun. Only after a touch at (4, 0, -3) does the second
		// Defence2 press place one.
		Assert.Empty(TestGame.All<SCR_torrentGun>());
		game.Touch(new Vector3(4, 0, -3), 2);
		game.Do("wait 0.5", "key Defence2", "wait 1");
		Assert.Single(TestGame.All<SCR_torrentGun>());
		game.Do("key Defence3", "wait 0.8");
		Assert.Single(TestGame.All<SCR_windBlast>());
		Assert.Equal(3, TestGame.Ninja.getDefencesPlaced());
		Assert.Equal(1, TestGame.Field<int>(TestGame.Ninja, "orbTotal"));

		// lock control: mouse buttons 0 and 1 place the soldier and the torrent gun
		using var locked = Quiet("controlType 0");
		// Two clicks at the same point, 2 s apart, leave a single soldier, so the second click
		// places nothing.
		locked.Do("click 0.2 0.4", "wait 2", "click 0.2 0.4", "wait 1");
		Assert.Single(TestGame.All<SCR_soldier>());
		TestGame.Ninja.addEnergy(100);
		locked.Do("point 4 -3 2", "click 0.5 0.5 1", "wait 1");
		Assert.Single(TestGame.All<SCR_torrentGun>());
	}

	[Fact]
	public void UpgradesMakeTheDefencesStronger()
	{
		using var game = Quiet("upgrade0 2;upgrade1 2;upgrade2 2");
		TestGame.Ninja.addEnergy(300);
		game.Do("key Defence1", "wait 1");
		game.Touch(new Vector3(4, 0, -3), 2);
		game.Do("wait 0.5", "key Defence2", "wait 1", "key Defence3", "wait 0.8");
		// Each level-2 upgrade adds two steps to the base value. Soldier HP is 280 + 240 = 520,
		// torrent attack 25 + 12 = 37, and wind damage 150 + 100 = 250.
		Assert.Equal(280 + 2 * 120, Hp(TestGame.All<SCR_soldier>()[0]));
		Assert.Equal(25 + 2 * 6, TestGame.Field<int>(TestGame.All<SCR_torrentGun>()[0], "attackPower"));
		Assert.Equal(150 + 2 * 50, TestGame.Field<int>(TestGame.All<SCR_windBlast>()[0], "damage"));
	}

	[Fact]
	public void TheSoldierDropsInShootsDrawsARobotAndFalls()
	{
		using var game = Quiet();
		game.Do("key Defence1", "wait 0.5");
		SCR_soldier soldier = TestGame.All<SCR_soldier>()[0];
		// Half a second in, the soldier is still above 0.5 and untargetable. Once it becomes
		// targetable it must stand at y = 0.
		Assert.True(soldier.transform.position.y > 0.5f);
		Assert.False(soldier.GetComponent<SCR_enemyTarget>().targetable);
		game.Until(() => soldier.GetComponent<SCR_enemyTarget>().targetable, 4);
		Assert.Equal(0, soldier.transform.position.y, 3);

		SCR_enemy robot = TestGame.Robot(0, new Vector3(5, 0, -6));
		game.Until(() => TestGame.All<SCR_laser>().Length > 0, 8);
		game.Until(() => Hp(robot) < 100, 2);
		// The HP must stay 1 mod 3, so every loss the robot takes up to here must be a multiple of
		// 3.
		Assert.Equal(1, Hp(robot) % 3);
		game.Until(() => TestGame.Field<Transform>(robot, "target") == soldier.transform, 3);

		// it falls when its HP runs out, and counts as killed
		game.Until(() => TestGame.Field<bool>(soldier, "injured"), 20);
		game.Until(() => !soldier.GetComponent<SCR_defence>().alive, 20);
		game.Until(() => !soldier, 6);
		// The three waits follow the soldier from injured, to not alive, to destroyed. The level
		// must then count exactly one soldier lost.
		Assert.Equal(1, TestGame.Field<int>(TestGame.Level, "soldiersKilled"));
	}

	[Fact]
	public void TheTorrentGunRisesBeamsAndSinks()
	{
		using var game = Quiet();
		game.Do("key Defence2", "wait 0.5");
		SCR_torrentGun gun = TestGame.All<SCR_torrentGun>()[0];
		// The mesh is hidden half a second after placing and shown a second later; this is how the
		// test sees the gun rise.
		Assert.False(gun.transform.Find("MESH_torrentGun").GetComponent<Renderer>().enabled);
		game.Do("wait 1");
		Assert.True(gun.transform.Find("MESH_torrentGun").GetComponent<Renderer>().enabled);

		SCR_enemy robot = TestGame.Robot(3, new Vector3(-2, 0, -7));
		game.Until(() => TestGame.All<SCR_torrentBeam>().Length > 0, 8);
		AudioSource beamSound = TestGame.All<SCR_torrentBeam>()[0].transform.Find("fx0").audio;
		// clip is an engine object, so it counts as true only when assigned and not destroyed.
		Assert.True(beamSound.isPlaying && beamSound.clip);
		int before = Hp(robot);
		game.Do("wait 1");
		Assert.True(Hp(robot) < before);
		// it sinks once its time is up
		game.Until(() => !gun.GetComponent<SCR_defence>().alive, 25);
		game.Until(() => !gun, 4);
	}

	[Fact]
	public void TheWindBlastThrowsRobotsBackAndHurtsThem()
	{
		using var game = Quiet();
		SCR_enemy robot = TestGame.Robot(3, new Vector3(0, 0, -7));
		game.Until(() => robot.targetable, 4);
		Vector3 p = TestGame.Player.transform.position;
		float near = Vector3.Distance(p, robot.transform.position);
		game.Do("key Defence3", "wait 1");
		// 290 − 150 = 140 is one blast at base damage, so the robot must take no other hit in that
		// second.
		Assert.Equal(290 - 150, Hp(robot));
		Assert.True(Vector3.Distance(p, robot.transform.position) > near + 1);
	}

	[Fact]
	public void RobotsShootBurnAndStrikeTheDefences()
	{
		using var game = Quiet();
		GameObject dome = TestGame.Dome;
		Renderer domeMesh = dome.transform.Find("MESH_dome").GetComponent<Renderer>();
		Color powered = domeMesh.material.GetColor("_TintColor");

		// a light robot's lasers
		SCR_enemy light = TestGame.Robot(0, new Vector3(0, 0, 7));
		game.Until(() => TestGame.All<SCR_laser>().Length > 0, 10);
		// Until needs the HP to read exactly 930 at some check, so the laser damage must pass
		// through that value.
		game.Until(() => Hp(dome) == 930, 3);
		Defeat(light);

		// the flame robot burns in its cone
		SCR_enemy flame = TestGame.Robot(4, new Vector3(7, 0, 0));
		game.Until(() => TestGame.All<SCR_flamethrower>().Length > 0, 10);
		game.Until(() => Hp(dome) < 930, 3);
		// Flame damage must come in multiples of 30: a drop to 870 passes, a drop to 880 fails.
		Assert.Equal(0, (930 - Hp(dome)) % 30);
		Defeat(flame);
		game.Until(() => TestGame.All<SCR_flamethrower>().Length == 0, 3);

		// melee robots strike on their own clips' events, two of one type at once: each attack
		// lands one hit and is over within 1.5 s
		int before = Hp(dome);
		SCR_enemy[] melee = { TestGame.Robot(1, new Vector3(-6, 0, 0)), TestGame.Robot(1, new Vector3(6, 0, 0)) };
		// striking[i] counts consecutive checks with action 50. When action leaves 50 the run ends
		// and attacks[i] rises by one; 15 checks stand for 1.5 s.
		int[] striking = new int[2], attacks = new int[2];
		bool trails = false;
		game.Until(() =>
		{
			trails |= TestGame.All<SCR_attackTrail>().Length > 0;
			for (int i = 0; i < 2; i++)
				if (TestGame.Field<int>(melee[i], "action") == 50) Assert.True(++striking[i] < 15, "an attack over 1.5 s");
				else if (striking[i] > 0) { striking[i] = 0; attacks[i]++; }
			// The wait ends only when both robots have finished an attack and neither is
			// mid-attack, so the HP check sees no hit in flight.
			return attacks.All(a => a > 0) && striking.All(s => s == 0);
		}, 12);
		// Each counted attack must take exactly 50; with three attacks the dome ends at before −
		// 150.
		Assert.Equal(before - 50 * attacks.Sum(), Hp(dome));
		Assert.True(trails);
		// one beaten from outside flies in over the dome, and the barrier keeps it out on the ground
		melee[0].hit(9999, 0, new Vector3(-12, 0, 0), 8, TestGame.Player, 0);
		game.Until(() =>
		{
			Vector3 p = melee[0].transform.position;
			// On the ground plane the robot must stay more than 0.85 + 0.45 = 1.3 from the centre
			// at every check until it is gone, whatever its height.
			Assert.True(new Vector2(p.x, p.z).magnitude > 0.85f + 0.45f, "inside the barrier at height " + p.y);
			return !melee[0];
		}, 6);
		foreach (SCR_enemy m in melee) if (m) Defeat(m);

		before = Hp(dome);
		TestGame.Robot(5, new Vector3(0, 0, -7));
		game.Until(() => TestGame.All<SCR_redLightning>().Length > 0, 10);
		// The red lightning must have taken exactly 100 by the time the first SCR_redLightning
		// exists.
		Assert.Equal(before - 100, Hp(dome));

		// below two thirds of its HP the dome shows damage
		dome.GetComponent<SCR_enemyTarget>().hit(Hp(dome) - 600, Vector3.zero);
		// The hit for HP − 600 leaves the dome at exactly 600 before the tint is compared.
		Assert.NotEqual(powered, domeMesh.material.GetColor("_TintColor"));
	}

	[Fact]
	public void RobotAttacksCallAnAirstrikeInsideTheWalls()
	{
		using var game = Quiet("upgrade7 6");
		SCR_enemy robot = TestGame.Robot(3, new Vector3(12, 0, 0));
		game.Until(() => robot.targetable, 6);
		// a robot's attack adds its energy, times 1.96 with upgrade 7 at 6: two of 100 pass 300
		TestGame.Level.updateMissile(100, new Vector2(30, 0));
		// The first call gives 196, still under 300, so no missile yet; the second brings the
		// total to 392 and launches one.
		Assert.Empty(TestGame.All<SCR_missile>());
		TestGame.Level.updateMissile(100, new Vector2(30, 0));
		SCR_missile missile = Assert.Single(TestGame.All<SCR_missile>());
		// (30, 0) asks for x = 30, yet the missile must appear at x = 8; this shows the drop point
		// is kept inside the walls.
		Assert.Equal(8, missile.transform.position.x, 3);
		Assert.Equal(1, TestGame.Field<int>(TestGame.Level, "airstrikes"));
		game.Until(() => !missile, 2);
		// The robot placed at x = 12 must lose at least 250 from 290 within the 2 s.
		Assert.True(Hp(robot) <= 290 - 250);

		using var plain = Quiet();
		TestGame.Level.updateMissile(100, new Vector2(0, 0));
		TestGame.Level.updateMissile(100, new Vector2(0, 0));
		// Without the upgrade, the same two calls at (0, 0) launch nothing.
		Assert.Empty(TestGame.All<SCR_missile>());
	}

	[Fact]
	public void WhenTheDomeFallsAHitOnTheAiFailsTheMission()
	{
		// No Quiet here, so robots keep coming until the dome falls. The xp check below expects at
		// least the 300 passed to Saved.
		using var game = new TestGame(TestGame.Saved(1, 300, "upgrade6 2"));
		game.StartStage();
		GameObject dome = TestGame.Dome;
		// upgrade6 at level 2 gives the dome 1000 + 2 × 300 = 1600 HP.
		Assert.Equal(1000 + 2 * 300, Hp(dome));
		SCR_ai ai = TestGame.All<SCR_ai>()[0];
		Assert.False(ai.GetComponent<SCR_enemyTarget>().targetable);
		game.Until(() => Hp(dome) == 0, 90);
		Assert.False(dome.transform.Find("MESH_dome").GetComponent<Renderer>().enabled);
		Assert.True(ai.GetComponent<SCR_enemyTarget>().targetable || !ai.GetComponent<SCR_defence>().alive);

		string o = game.Until(() => TestGame.Level.gameover, 20);
		o += game.Do("wait 4");
		// Until and Do return the game's printed output, so the text and option lines are searched
		// in it.
		Assert.Contains("text \"GAME OVER\"", o);
		Assert.Contains("option 11 \"Retry\"", o);
		Assert.Contains("option 12 \"Quit\"", o);
		Assert.False(TestGame.Field<bool>(TestGame.Controller.GetComponent<SCR_enemySpawner>(), "spawnOn"));
		Assert.True(TestGame.Main.GetComponents<AudioSource>()[0].volume < 1);
		Assert.True(TestGame.Main.xp >= 300);
		// The xp value must also be saved to the prefs file as a tab-separated line.
		Assert.Contains("xp\t" + TestGame.Main.xp + "\n", File.ReadAllText(game.prefs));

		// Option 11, Retry, must load the stage scene again.
		Assert.Contains("-- scene 2 (stage)", game.Click(11) + game.Do("wait 1"));
	}
}
