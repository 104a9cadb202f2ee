// The start: `dotnet run --project Game.csproj [prefs file]` boots the game and reads commands, one
// a line, from standard input. The saved data (PlayerPrefs) is kept in the given file, else in
// PlayerPrefs.txt under the user's local application data folder.
using System;
using System.IO;

namespace Game
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string prefs = args.Length > 0 ? args[0]
				: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game", "PlayerPrefs.txt");
			var host = new GameHost(Console.Out, prefs);
			string line;
			while ((line = Console.ReadLine()) != null && host.Command(line)) { }
		}
	}
}
