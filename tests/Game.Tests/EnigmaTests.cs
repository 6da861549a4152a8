using System;
using Xunit;

/// <summary>
/// Enigma levels (job 9), played through the host. Level 1 of the Enigma book is EnigmaTri level 1:
/// a 2x3 board and two "three" pieces; with seed 1 the first one placed takes cells 0 1, 0 2, 1 2.
/// </summary>
public class EnigmaTests
{
	const string Level1 = "wait 120;key RightArrow;wait 60;key RightArrow;wait 60;tap 360 603.3;wait 60;tap 139.9 862.4;wait 60;tap 360 66.1;wait 60;";
	const string PlaceFirst = "drag 141.6 177.2 373 633;wait 30;";

	[Fact]
	public void EnigmaLevelHasItsOwnPiecesWithACounterAndNoToolsOrScore()
	{
		string output = HostRun.Play(Level1 + "screen;" + PlaceFirst + "screen;tap 141.6 177.2;wait 30;drag 141.6 177.2 347 648;wait 60;screen");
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
		// A short drag of the placed piece turns it (a click) and lifts it off; a long one puts it
		// on row 0.
		string output = HostRun.Play(Level1 + PlaceFirst + "drag 372.8 712.9 367 705;wait 30;drag 367.6 788.4 360 625;wait 30;screen");
		string[] s = HostRun.LastScreen(output);
		Assert.Contains("piece three turn 3 placed at 360 705.5", s);
		Assert.Contains("cell 0 0 taken at 340.7 709.2", s);
		Assert.Contains("cell 0 1 taken at 360 698", s);
		Assert.Contains("cell 0 2 taken at 379.3 709.2", s);
		Assert.Contains("cell 1 2 empty at 379.3 731.4", s);
		Assert.Contains("text \"x1\" at 197.4 120.8", s);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void CounterGoesToZeroWhileTheLastPieceIsHeldAndBackWhenAPlacedPieceReturns()
	{
		string output = HostRun.Play(Level1 + PlaceFirst + "down 141.6 177.2;move 330 300;move 330 400;screen;move 145 185;up;wait 60;screen;drag 372.8 712.9 141.6 185;wait 60;screen");
		string[] s = HostRun.Screens(output);
		Assert.Contains("text \"x0\"", s[0]);
		Assert.Contains("text \"x1\"", s[1]);
		Assert.Contains("piece three turn 4 at 141.6 177.2", s[1]);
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
		Assert.Contains("text \"x1\" at 197.4 120.8", s);
		Assert.Contains("text \"x2\" at 345.2 120.8", s);
		Assert.Contains("piece three turn 1 at 141.6 177.2", s);
		Assert.Contains("piece threel turn 3 at 287.2 177.2", s);
	}
}
