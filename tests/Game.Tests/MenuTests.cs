using Xunit;

public class MenuTests
{
	[Fact]
	public void BootsToTheMainMenuAndOpensOptions()
	{
		using var game = new TestGame();
		string menu = game.Do("wait 2", "screen");
		Assert.Contains("-- scene 3 (menu)", menu);
		Assert.Contains("text \"MAIN MENU\"", menu);
		Assert.Contains("option 39 \"Start Game\"", menu);
		Assert.Contains("option 32 \"Options\"", menu);
		Assert.DoesNotContain("Tutorial", menu);

		string options = game.Do("click 0.6 0.55", "wait 1", "screen");
		Assert.Contains("text \"OPTIONS\"", options);
		Assert.Contains("option 25 \"Control:  Touch\"", options);
		Assert.Contains("option 26 \"Sound:  On\"", options);
		Assert.Contains("option 33 \"Wipe Data\"", options);
		Assert.DoesNotContain("MAIN MENU", options.Substring(options.IndexOf("> screen")));
	}
}
