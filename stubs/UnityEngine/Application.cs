// Stand-in for the Unity engine: Application (scene loading at the end of the frame, quitting,
// opening an address) and PlayerPrefs, kept in a plain text file whose path the host or a test
// sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;

		public static void LoadLevel(int index) => Engine.pendingLevel = index;
		public static void Quit() => Engine.quitRequested = true;
		public static void OpenURL(string url) => Console.WriteLine("open " + url);
	}

	// One line a key: "key<TAB>value".
	public static class PlayerPrefs
	{
		static string file;
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static string path
		{
			get => file;
			set
			{
				file = value;
				values.Clear();
				if (!File.Exists(file)) return;
				foreach (string line in File.ReadAllLines(file))
				{
					string[] p = line.Split('\t');
					if (p.Length == 2) values[p[0]] = int.Parse(p[1]);
				}
			}
		}

		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void DeleteAll() { values.Clear(); Save(); }

		public static void Save()
		{
			if (file == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			var lines = new List<string>();
			foreach (var kv in values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(file, lines);
		}
	}
}
