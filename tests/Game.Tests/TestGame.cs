// Starts the game as the start command does, with its own PlayerPrefs file, and runs typed
// commands against it.
using System;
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
	public GameHost host;

	public TestGame(string prefsFile = null)
	{
		prefs = prefsFile ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs.txt");
		UnityEngine.Random.seed = 1;
		host = new GameHost(output, prefs);
	}

	public static SCR_main Main => GameObject.FindWithTag("Main").GetComponent<SCR_main>();
	public static GameObject Player => GameObject.FindWithTag("Player");

	// Runs the commands and gives what they printed.
	public string Do(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string c in commands) host.Command(c);
		return output.ToString().Substring(start);
	}

	public string Screen() => Do("screen");

	// Clicks the option with this id as it stands on screen now.
	public string Click(int id, int index = 0)
	{
		var option = GameObject.FindGameObjectsWithTag("Option").Select(o => o.GetComponent<SCR_option>()).Where(o => o.id == id).ElementAt(index);
		Vector3 p = option.transform.position;
		return Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0} {1}", p.x, p.y));
	}

	public void Dispose()
	{
		if (File.Exists(prefs)) File.Delete(prefs);
	}
}
