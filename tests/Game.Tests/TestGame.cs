// Starts the game as the start command does, with its own PlayerPrefs file, and plays it with
// typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class TestGame : IDisposable
{
	public readonly string prefs;
	readonly StringWriter output = new StringWriter();
	readonly GameHost host;

	public TestGame(string prefsFile = null)
	{
		prefs = prefsFile ?? NewPrefs("");
		UnityEngine.Random.seed = 1;
		host = new GameHost(output, prefs);
	}

	public void Dispose() => File.Delete(prefs);

	static string NewPrefs(string content)
	{
		string file = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs.txt");
		File.WriteAllText(file, content);
		return file;
	}

	// Saved data of a game that has cleared the stages before this one.
	// more: "key value;key value", read after these.
	public static string Saved(int stage, int xp = 0, string more = "") =>
		NewPrefs($"level {stage};progress {stage};levelsUnlocked {stage};xp {xp};{more}".Split(';', StringSplitOptions.RemoveEmptyEntries)
			.Aggregate("", (all, kv) => all + kv.Replace(" ", "\t") + "\n"));

	public static SCR_main Main => GameObject.FindWithTag("Main").GetComponent<SCR_main>();
	public static GameObject Player => GameObject.FindWithTag("Player");
	public static SCR_ninjaControl Ninja => Player.GetComponent<SCR_ninjaControl>();
	public static GameObject Controller => GameObject.FindWithTag("GameController");
	public static SCR_level Level => Controller.GetComponent<SCR_level>();
	public static GameObject[] Enemies => GameObject.FindGameObjectsWithTag("Enemy");
	public static T[] All<T>() where T : Component => UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	public static GameObject Dome => All<SCR_dome>()[0].gameObject;

	// Runs the commands and gives what they printed.
	public string Do(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string c in commands) host.Command(c);
		return output.ToString().Substring(start);
	}

	public static SCR_option Option(int id, int index = 0) =>
		GameObject.FindGameObjectsWithTag("Option").Select(o => o.GetComponent<SCR_option>()).Where(o => o.id == id).ElementAt(index);

	// Clicks the option with this id where it stands on screen.
	public string Click(int id, int index = 0)
	{
		Vector3 p = Option(id, index).transform.position;
		return Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", p.x, p.y));
	}

	public string Touch(Vector3 ground, float seconds) =>
		Do(string.Format(CultureInfo.InvariantCulture, "touch {0} {1} {2}", ground.x, ground.z, seconds));

	// Plays until the condition holds, at most the given seconds.
	public string Until(Func<bool> condition, float seconds)
	{
		string o = "";
		for (float t = 0; t < seconds && !condition(); t += 0.1f) o += Do("wait 0.1");
		Assert.True(condition(), "not reached in " + seconds + " s");
		return o;
	}

	// From the main menu: Start Game, then the stage name on the map, then the intro.
	public string StartStage()
	{
		string o = Do("wait 2") + Click(30) + Do("wait 2") + Click(40);
		return o + Until(() => Application.loadedLevel == 2 && Player && Ninja.alive, 10);
	}

	// Touches the nearest robot that `status` lists, as a player would, until the condition holds.
	public string Fight(Func<bool> until, float seconds, bool required = true)
	{
		var o = new System.Text.StringBuilder();
		for (float t = 0; t < seconds && !until(); t += 0.3f)
		{
			Vector3[] robots = Do("status").Split('\n').Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries))
				.Where(w => w.Length == 5 && w[0] == "robot")
				.Select(w => new Vector3(float.Parse(w[3], CultureInfo.InvariantCulture), 0, float.Parse(w[4], CultureInfo.InvariantCulture))).ToArray();
			bool found = Player && robots.Length > 0;
			o.Append(found ? Touch(robots.OrderBy(r => (r - Player.transform.position).sqrMagnitude).First(), 0.3f) : Do("wait 0.3"));
		}
		Assert.True(until() || !required, "not reached in " + seconds + " s");
		return o.ToString();
	}

	// A robot of this type dropped at a point, as the spawner makes them.
	public static SCR_enemy Robot(int type, Vector3 pos)
	{
		var spawner = Controller.GetComponent<SCR_enemySpawner>();
		var g = (GameObject)UnityEngine.Object.Instantiate(spawner.enemyObj[type], pos, Quaternion.identity);
		g.GetComponent<SCR_enemy>().startUp(type, spawner.enemyTex[type], Quaternion.LookRotation(-pos), new Vector2(9, 6.75f));
		return g.GetComponent<SCR_enemy>();
	}

	public static T Field<T>(object o, string name) =>
		(T)o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(o);
}
