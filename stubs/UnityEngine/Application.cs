// Stand-in for the Unity engine: Application (scene loading at the end of the frame, quitting,
// opening an address), PlayerPrefs kept in a plain text file whose path the host or a test sets,
// and Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static int targetFrameRate;

		public static void LoadLevel(int index) => Engine.pendingLevel = index;
		public static void Quit() => Engine.quitRequested = true;
		public static void OpenURL(string url) => Console.WriteLine("open " + url);
	}

	// One line a key: "key<TAB>i|s<TAB>value".
	public static class PlayerPrefs
	{
		static string file;
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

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
					if (p.Length == 3) values[p[0]] = p[1] == "i" ? (object)int.Parse(p[2]) : p[2].Replace("\\n", "\n");
				}
			}
		}

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static int GetInt(string key) => GetInt(key, 0);
		public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() { values.Clear(); Save(); }

		public static void Save()
		{
			if (file == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			var lines = new List<string>();
			foreach (var kv in values)
				lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + kv.Value.ToString().Replace("\n", "\\n"));
			File.WriteAllLines(file, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}
