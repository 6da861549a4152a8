/*
 * Plays from start with no prefs given, dumping the home screen three times with RightArrow
 * between, and expects all three books at 0%.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheHomeScreenWithItsBooks()
	{
		string output = HostRun.Play("wait 120;screen;key RightArrow;wait 60;screen;key RightArrow;wait 60;screen");
		Assert.Contains("menu HOME", output);
		Assert.Contains("text \"Traditional 0%\"", output);
		Assert.Contains("text \"Charm 0%\"", output);
		Assert.Contains("text \"Enigma 0%\"", output);
	}
}
