using System;
using Xunit;

/// <summary>
/// Enigma levels (job 9), played through the host. Level 1 of the Enigma book is EnigmaTri level 1:
/// a 2x3 board and two "three" pieces; with seed 1 the first one placed takes cells 0 1, 0 2, 1 2.
/// </summary>
public class EnigmaTests
{
	const string Level1 = "wait 120;key RightArrow;wait 60;key RightArrow;wait 60;tap 360 603.3;wait 60;tap 139.9 862.4;wait 60;tap 360 66.1;wait 60;";
	const string PlaceFirst = "drag 315.1 32.6 360 642;wait 30;";

	[Fact]
	public void EnigmaLevelHasItsOwnPiecesWithACounterAndNoToolsOrScore()
	{
		string output = HostRun.Play(Level1 + "screen;" + PlaceFirst + "screen;tap 315.1 32.6;wait 30;drag 315.1 32.6 357.4 646;wait 60;screen");
		string[] s = HostRun.Screens(output);
		Assert.StartsWith("menu GAME", s[0]);
		Assert.Contains("piece three turn", s[0]);
		Assert.Contains("text \"x2\"", s[0]);
		Assert.DoesNotContain("InlayFurnace", s[0]);
		Assert.DoesNotContain("InlayChest", s[0]);
		Assert.DoesNotContain("InlayPickAxe", s[0]);
		Assert.DoesNotContain("InlayPointsBar", s[0]);
		Assert.DoesNotContain("text \"0\"", s[0]);
		Assert.Contains("text \"x1\"", s[1]);
		Assert.Contains("piece three turn 2 placed", s[1]);
		Assert.StartsWith("menu COMPLETE", s[2]);
		Assert.Contains("text \"LEVEL COMPLETED!\"", s[2]);
	}

	[Fact]
	public void PlacedPieceCanBeMovedToOtherCells()
	{
		// A short drag of the placed piece turns it (a click); the second drag puts it on row 0.
		string output = HostRun.Play(Level1 + PlaceFirst + "drag 362.6 655 357 645;wait 30;drag 357 655 360 643;wait 30;screen");
		string[] s = HostRun.LastScreen(output);
		Assert.Contains("piece three turn 3 placed at 360 653.5", s);
		Assert.Contains("cell 0 0 taken at 356 654.2", s);
		Assert.Contains("cell 0 1 taken at 360 651.9", s);
		Assert.Contains("cell 0 2 taken at 364 654.2", s);
		Assert.Contains("cell 1 2 empty at 364 658.8", s);
		Assert.Contains("text \"x1\" at 326.5 13.1", s);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void CounterGoesToZeroWhileTheLastPieceIsHeldAndBackWhenAPlacedPieceReturns()
	{
		string output = HostRun.Play(Level1 + PlaceFirst + "down 315.1 32.6;move 330 200;move 330 300;screen;move 318 40;up;wait 60;screen;drag 362.6 655 315.1 40;wait 60;screen");
		string[] s = HostRun.Screens(output);
		Assert.Contains("text \"x0\"", s[0]);
		Assert.Contains("text \"x1\"", s[1]);
		Assert.Contains("piece three turn 4 at 315.1 32.6", s[1]);
		Assert.Contains("text \"x2\"", s[2]);
		Assert.DoesNotContain("taken", s[2]);
		Assert.DoesNotContain("placed", s[2]);
	}

	[Fact]
	public void EachKindOfPieceHasItsOwnCounter()
	{
		// Level 5 is EnigmaSqr level 2: three, threel, threel.
		string output = HostRun.Play("wait 120;key RightArrow;wait 60;key RightArrow;wait 60;tap 360 603.3;wait 60;type unlockgame;tap 75.5 66.1;wait 60;tap 360 603.3;wait 60;tap 139.9 636.7;wait 60;tap 360 66.1;wait 60;screen");
		string[] s = HostRun.LastScreen(output);
		Assert.Contains("text \"x1\" at 326.5 13.1", s);
		Assert.Contains("text \"x2\" at 357 13.1", s);
		Assert.Contains("piece three turn 1 at 315.1 32.6", s);
		Assert.Contains("piece threel turn 3 at 345 32.6", s);
	}
}
