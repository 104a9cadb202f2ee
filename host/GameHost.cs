// The start: runs the engine stand-in's frame loop at 30 frames a second on a 960 x 640 screen,
// feeds it input from typed commands and prints what the screen shows: each text, option and text
// box as it appears or changes, and each scene load.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Game
{
	public class GameHost
	{
		/// <summary>
		/// One Frame advances the engine by 1/30 s, so Wait turns seconds into frames: wait 0.5
		/// runs 15 frames.
		/// </summary>
		public const int FrameRate = 30;
		/// <summary>
		/// Indexed by Application.loadedLevel, in the order Scenes.Register gives the levels.
		/// </summary>
		static readonly string[] sceneNames = { "boot", "ending", "stage", "menu" };
		/// <summary>
		/// Reads the non-public field named "type" from each SCR_enemy, for the robot lines printed
		/// by Status.
		/// </summary>
		static readonly FieldInfo robotType = typeof(SCR_enemy).GetField("type", BindingFlags.Instance | BindingFlags.NonPublic);

		readonly TextWriter output;
		/// <summary>
		/// The last line printed for each text object, so Report prints only texts that are new or
		/// changed.
		/// </summary>
		readonly Dictionary<GUIText, string> shown = new Dictionary<GUIText, string>();
		/// <summary>
		/// -1 matches no level, so the first Report always prints a scene header.
		/// </summary>
		int scene = -1;
		/// <summary>
		/// A reload of the same level makes a new GameController, so comparing it prints a header
		/// there too.
		/// </summary>
		GameObject controller;

		public GameHost(TextWriter output, string prefsPath)
		{
			this.output = output;
			Engine.Reset();
			Screen.width = 960;
			Screen.height = 640;
			PlayerPrefs.path = prefsPath;
			Scenes.Register(new Prefabs());
			Application.LoadLevel(0);
			// Runs one frame after the boot level is asked for, so the boot scene is reported
			// before any command is read.
			Frame();
		}

		void Frame()
		{
			Engine.Frame(1f / FrameRate);
			Report();
		}

		void Wait(float seconds)
		{
			// Rounds to whole frames: 0.01 s gives 0 frames and runs nothing.
			for (int i = (int)Math.Round(seconds * FrameRate); i > 0; i--) Frame();
		}

		// Runs one command; false once the game is to stop.
		public bool Command(string line)
		{
			string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return true;
			output.WriteLine("> " + line.Trim());
			// Numbers are parsed with the invariant culture, so "0.5" works under any locale; a
			// missing or non-numeric argument throws out of Command.
			float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
			switch (w[0])
			{
				case "wait": Wait(F(1)); break;
				case "click":
					// X and Y are fractions of the screen: click 0.5 0.25 puts the pointer at 480,
					// 160.
					Input.mousePosition = new Vector3(F(1) * Screen.width, F(2) * Screen.height, 0);
					int button = w.Length > 3 ? int.Parse(w[3]) : 0;
					Press(() => Input.SetMouseButton(button, true), () => Input.SetMouseButton(button, false), 1);
					break;
				case "touch":
				case "point":
					var ground = new Vector3(F(1), 0, F(2));
					bool held = w[0] == "touch";
					Press(() =>
					{
						// The ground point is projected again on every held frame, because the
						// camera can move while the input is held.
						Input.mousePosition = UnityEngine.Camera.main.WorldToScreenPoint(ground);
						Input.SetMouseButton(0, held);
					}, () => Input.SetMouseButton(0, false), Math.Max(1, (int)Math.Round(F(3) * FrameRate)));
					break;
				case "key": Press(() => Input.SetButton(w[1], true), () => Input.SetButton(w[1], false), 1); break;
				case "screen": ShowScreen(); break;
				case "status": Status(); break;
				case "quit": return false;
				default: output.WriteLine("commands: wait S, click X Y [B], touch X Z S, point X Z S, key NAME, screen, status, quit"); break;
			}
			// Also stops the input loop once the game itself has asked to quit.
			return !Engine.quitRequested;
		}

		// Holds an input for some frames, then lets it go for one.
		void Press(Action hold, Action release, int frames)
		{
			for (int i = 0; i < frames; i++) { hold(); Frame(); }
			release();
			Frame();
		}

		static string Describe(GUIText t)
		{
			string text = (t.text ?? "").Replace("\n", " / ");
			var option = t.GetComponent<SCR_option>();
			if (option)
			{
				// An option without text is labelled by its texture name, and lockState 2 marks it
				// as disabled.
				string label = text != "" ? "\"" + text + "\"" : "<" + t.guiTexture.texture?.name + ">";
				return "option " + option.id + " " + label + (option.lockState == 2 ? " disabled" : "");
			}
			if (text == "") return null;
			return (t.tag == "TextBox" ? "box" : "text") + " \"" + text + "\"";
		}

		static string Where(Component c) =>
			string.Format(CultureInfo.InvariantCulture, " at {0:F2} {1:F2}", c.transform.position.x, c.transform.position.y);

		static IEnumerable<GUIText> Texts() => UnityEngine.Object.FindObjectsOfType(typeof(GUIText)).Cast<GUIText>();

		void Report()
		{
			GameObject nowController = GameObject.FindWithTag("GameController");
			if (Application.loadedLevel != scene || nowController != controller)
			{
				scene = Application.loadedLevel;
				controller = nowController;
				output.WriteLine("-- scene " + scene + " (" + sceneNames[scene] + ")");
			}
			var now = new HashSet<GUIText>();
			foreach (GUIText t in Texts())
			{
				now.Add(t);
				string line = Describe(t);
				// Empty texts are skipped but their old line is kept, so a text that blanks and
				// then comes back with the same words is not printed again.
				if (line == null || shown.TryGetValue(t, out string old) && old == line) continue;
				shown[t] = line;
				output.WriteLine(line + Where(t));
			}
			// The keys are copied with ToList, since removing entries while the dictionary is
			// enumerated would throw; a text that vanishes and then reappears prints again.
			foreach (GUIText gone in shown.Keys.Where(t => !now.Contains(t)).ToList()) shown.Remove(gone);
		}

		void ShowScreen()
		{
			// Lists every text from top to bottom, then from left to right, whether or not it was
			// printed before.
			foreach (GUIText t in Texts().OrderByDescending(t => t.transform.position.y).ThenBy(t => t.transform.position.x))
			{
				string line = Describe(t);
				if (line != null) output.WriteLine("  " + line + Where(t));
			}
		}

		void Status()
		{
			var main = GameObject.FindWithTag("Main").GetComponent<SCR_main>();
			GameObject player = GameObject.FindWithTag("Player");
			// The player's x and z are given only in the stage (level 2); they are the same ground
			// coordinates that touch and point take.
			string where = player && scene == 2 ? string.Format(CultureInfo.InvariantCulture, "{0:F2} {1:F2}", player.transform.position.x, player.transform.position.z) : "-";
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  scene {0}  xp {1}  player {2}  enemies {3}  defences {4}  time {5:F2}",
				scene, main.xp, where, enemies.Length, GameObject.FindGameObjectsWithTag("Defence").Length, Time.timeScale));
			foreach (GameObject robot in enemies)
				if (robot.GetComponent<SCR_enemy>().targetable) output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  robot {0} at {1:F2} {2:F2}",
					robotType.GetValue(robot.GetComponent<SCR_enemy>()), robot.transform.position.x, robot.transform.position.z));
		}
	}
}
