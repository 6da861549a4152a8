using Xunit;

/// <summary>
/// The Lands game (job 14, `--lands`), played through the host. Kingdom level 1 is a 2x2 board of
/// pieces one and two and tile "one" only, so every cell joins the same land; with seed 1 the hand
/// starts two, one, one, two.
/// </summary>
public class LandsTests
{
	const string Lands = "--lands";
	const string Level1 = "wait 120;tap 360 603.3;wait 60;tap 139.9 907.5;wait 60;";
	const string FillLevel1 = "drag 578.4 177.2 360 627;wait 30;drag 287.2 177.2 341.3 653;wait 30;drag 432.8 177.2 378.7 653;wait 60;";

	[Fact]
	public void HomeShowsTheKingdomTileAndAComingSoonPageWhereATapOpensNothing()
	{
		string output = HostRun.Play("wait 120;screen;key RightArrow;wait 60;tap 360 603.3;wait 60;screen", null, Lands);
		string[] s = HostRun.Screens(output);
		Assert.Contains("text \"Kingdom 0%\"", s[0]);
		Assert.Contains("button GAME at 360 603.3", s[0]);
		Assert.StartsWith("menu HOME", s[1]);
		Assert.Contains("text \"Coming soon!\"", s[1]);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void OptionsShowTheSwitchesAndTheSoundSwitchSilencesButtons()
	{
		string output = HostRun.Play("wait 120;tap 75.5 66.1;wait 30;screen;tap 75.5 311.5;wait 10;tap 75.5 66.1;wait 30;screen", null, Lands);
		string[] s = HostRun.Screens(output);
		Assert.Contains("button MUSIC at 75.5 188.8", s[0]);
		Assert.Contains("button SOUND at 75.5 311.5", s[0]);
		// Only the first tap on the options button clicks; after the sound switch, none.
		Assert.Equal(2, output.Split("sound: Builder_Game_Switch_Tiny_10").Length);
		Assert.DoesNotContain("button SOUND", s[1]);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void LevelListPagesByArrowAndDotAndReturnsHome()
	{
		string output = HostRun.Play("wait 120;tap 360 603.3;wait 60;screen;key RightArrow;wait 30;screen;tap 601.2 66.1;wait 30;screen;tap 75.5 66.1;wait 60;screen", null, Lands);
		string[] s = HostRun.Screens(output);
		Assert.StartsWith("menu LEVELS", s[0]);
		Assert.Contains("button GAME at 139.9 907.5", s[0]);
		Assert.Contains("button MENU_NEXT", s[0]);
		Assert.Contains("button PAGE at 601.2 66.1", s[1]);
		Assert.DoesNotContain("button GAME", s[1]);
		Assert.Contains("button PAGE 1 at 654.5 66.1", s[2]);
		Assert.Contains("button GAME at 139.9 907.5", s[2]);
		Assert.StartsWith("menu HOME", s[3]);
	}

	[Fact]
	public void PlayShowsTheHandAndScoresConnectedAreas()
	{
		// One at cell 1 0 (+10), one at 0 1 beside it only diagonally (+10, a land of its own),
		// one at 0 0 joins both into a land of three: 60 - 20 = +40.
		string output = HostRun.Play(Level1 + "screen;drag 287.2 177.2 341.3 653;wait 30;drag 432.8 177.2 378.9 627;wait 30;screen;drag 287.2 177.2 341.1 627;wait 30;screen", null, Lands);
		string[] s = HostRun.Screens(output);
		Assert.Contains("piece two turn 3 at 141.6 177.2", s[0]);
		Assert.Contains("piece one turn 2 at 287.2 177.2", s[0]);
		Assert.Contains("InlayFurnace", s[0]);
		Assert.Contains("text \"+10\"", s[1]);
		Assert.Contains("text \"20\" at 114.6 1247", s[1]);
		Assert.Contains("text \"+40\"", s[2]);
		Assert.Contains("text \"60\" at 114.6 1247", s[2]);
	}

	[Fact]
	public void FullLandCompletesTheLevelAndNextOpensLevel2()
	{
		// A two (+30), then two ones joining it: +30 and +40, 100 in all, the level's best.
		string output = HostRun.Play(Level1 + FillLevel1 + "screen;tap 529.9 94.4;wait 90;screen", null, Lands);
		string[] s = HostRun.Screens(output);
		Assert.StartsWith("menu COMPLETE", s[0]);
		Assert.Contains("text \"LEVEL COMPLETED!\"", s[0]);
		Assert.Contains("text \"100\" at 360 283.1", s[0]);
		Assert.StartsWith("menu GAME", s[1]);
		Assert.Contains("cell 1 2 empty", s[1]);
	}

	[Theory]
	[InlineData("75.5 75.5", "GAME", "text \"10\" at 114.6 1247")]
	[InlineData("198.2 151", "GAME", "text \"0\" at 114.6 1247")]
	[InlineData("75.5 217.1", "LEVELS", "button GAME at 139.9 907.5")]
	public void PauseResumesRetriesOrGoesToTheLevelList(string button, string menu, string seen)
	{
		string output = HostRun.Play(Level1 + "drag 287.2 177.2 341.3 653;wait 30;tap 75.5 66.1;wait 60;screen;tap " + button + ";wait 90;screen", null, Lands);
		string[] s = HostRun.Screens(output);
		Assert.Contains("text \"Paused\"", s[0]);
		Assert.StartsWith("menu " + menu, s[1]);
		Assert.Contains(seen, s[1]);
	}

	[Fact]
	public void SmallLandsFailTheLevel()
	{
		// Level 2 (tiles one and two, best 120, pass 72): three burns and mixed twos end at 50.
		string play = "drag 141.6 177.2 555.1 60.2;wait 30;tap 578.4 177.2;wait 30;drag 578.4 177.2 322 640;wait 60;"
			+ "drag 578.4 177.2 555.1 60.2;wait 30;tap 578.4 177.2;wait 30;drag 578.4 177.2 360 640;wait 60;"
			+ "drag 578.4 177.2 555.1 60.2;wait 30;drag 287.2 177.2 397.7 627;wait 60;"
			+ "drag 287.2 177.2 555.1 60.2;wait 30;drag 432.8 177.2 397.4 653;wait 60;screen";
		string output = HostRun.Play("wait 120;tap 360 603.3;wait 60;type unlockgame;tap 75.5 66.1;wait 60;tap 360 603.3;wait 60;tap 286.6 907.5;wait 90;" + play, null, Lands);
		string[] s = HostRun.LastScreen(output);
		Assert.Equal("menu FAILED", s[0]);
		Assert.Contains("text \"LEVEL FAILED!\" at 360 1185.6", s);
		Assert.Contains("text \"50\" at 360 236", s);
		Assert.Contains("button RETRY at 444.9 94.4", s);
	}
}
