/*
 * Drives the game through HostRun with scripts of taps, keys, drags, typed words and waits, then
 * checks the screen dumps for the home books, help pages, options, exit prompt, level lists, pause
 * menu and typed codes. Scripts are built by joining the constants below, and each constant ends
 * with a wait so the next step sees a settled screen. HostRun.Screens returns one dump per
 * "screen" command, in script order, so s[i] is the i-th dump. Where a test reuses one prefs path
 * across two Play calls, the second run checks what the first one saved.
 */
using System.Linq;
using Xunit;

public class MenuTests
{
	// Positions printed by `screen` (fixed 720x1280 layout).
	const string Start = "wait 120;";
	const string OpenBook = "tap 360 603.3;wait 60;";
	/// <summary>
	/// Back and Options tap the same point: Back on the level list, Options on the home screen.
	/// </summary>
	const string Back = "tap 75.5 66.1;wait 60;";
	const string Options = "tap 75.5 66.1;wait 30;";
	const string Music = "tap 75.5 188.8;wait 60;";
	const string Sound = "tap 75.5 311.5;wait 30;";
	const string Pause = "tap 596.1 1219.8;wait 60;";
	// The first Traditional level: help pages, OK, then one "two" piece on cells 0 0 and 0 1.
	const string PlaceFirstPiece = "tap 139.9 862.4;wait 60;tap 360 66.1;wait 60;drag 432.8 177.2 340.7 640;wait 30;";

	[Fact]
	public void HomeMovesBetweenBooksAndTheNextStartOpensOnTheChosenOne()
	{
		string prefs = HostRun.NewPrefs();
		// RightArrow moves to Charm, the tap at 654.5 moves on to Enigma, and the rightward swipe
		// comes back to Charm. The second Play reuses prefs, so it checks that Charm, the last
		// book chosen, is the one shown at start.
		string[] s = HostRun.Screens(HostRun.Play(Start + "key RightArrow;wait 60;screen;tap 654.5 66.1;wait 60;screen;drag 200 640 600 640;wait 60;screen", prefs));
		Assert.Contains("text \"Charm 0%\"", s[0]);
		Assert.Contains("text \"Enigma 0%\"", s[1]);
		Assert.Contains("text \"Charm 0%\"", s[2]);
		Assert.Contains("text \"Charm 0%\"", HostRun.Play(Start + "screen", prefs));
	}

	[Fact]
	public void HelpPagesTurnBySwipeAndDotsAndOkReturnsHome()
	{
		// The first tap opens help page one and the leftward swipe turns to the Hammer page. The
		// tap at 601.2 (a dot) goes back to page one, and OK at 360 66.1 returns home.
		string[] s = HostRun.Screens(HostRun.Play(Start + "tap 360 412.4;wait 60;screen;drag 500 640 200 640;wait 60;screen;tap 601.2 66.1;wait 60;screen;tap 360 66.1;wait 60;screen"));
		Assert.StartsWith("menu INFO", s[0]);
		Assert.Contains("text \"Fill the shape with pieces\"", s[0]);
		Assert.Contains("text \"Hammer\"", s[1]);
		Assert.Contains("text \"Fill the shape with pieces\"", s[2]);
		Assert.StartsWith("menu HOME", s[3]);
	}

	[Fact]
	public void OptionsSwitchesTurnMusicAndSoundOffAndStaySoNextStart()
	{
		string prefs = HostRun.NewPrefs();
		// The second Options tap closes the panel, so s[1] has no MUSIC button.
		string[] s = HostRun.Screens(HostRun.Play(Start + Options + "screen;" + Music + Sound + Options + "screen", prefs));
		Assert.Contains("button MUSIC", s[0]);
		Assert.Contains("button SOUND", s[0]);
		Assert.DoesNotContain("button MUSIC", s[1]);

		// This run reuses the prefs saved with music and sound off. The first "menu HOME" dump
		// splits the output: before it no sound may play, and after Music is turned on the song
		// must play. IndexOf returns -1 if that dump were missing, and Substring would then throw.
		string output = HostRun.Play(Start + "key RightArrow;wait 30;screen;" + Options + Music, prefs);
		int turnedOn = output.IndexOf("menu HOME");
		Assert.DoesNotContain("sound:", output.Substring(0, turnedOn));
		Assert.Contains("sound: day-by-day", output.Substring(turnedOn));
	}

	[Fact]
	public void EscapeShowsTheExitPromptAndASecondEscapeQuits()
	{
		// The two Escapes are 10 ticks apart, so the second one quits. The second "screen" then
		// prints nothing, which is why exactly one dump is expected.
		string output = HostRun.Play(Start + "key Escape;wait 10;screen;key Escape;wait 10;screen");
		Assert.Contains("text \"Press 'back' to exit\"", output);
		Assert.Contains("Bye bye...", output);
		Assert.Single(HostRun.Screens(output));
	}

	[Fact]
	public void ExitPromptThatFadedOutNeedsAnotherConfirmation()
	{
		// The 200-tick wait outlasts the prompt, so the next Escape shows the prompt again instead
		// of quitting.
		string output = HostRun.Play(Start + "key Escape;wait 200;screen;key Escape;wait 10;screen");
		Assert.DoesNotContain("Press 'back' to exit", HostRun.Screens(output)[0]);
		Assert.Contains("text \"Press 'back' to exit\"", HostRun.Screens(output)[1]);
		Assert.DoesNotContain("Bye bye...", output);
	}

	[Fact]
	public void LevelListHasATabPerShapePagesAndGoesBack()
	{
		// On fresh prefs only Level 1 is open. RightArrow pages to a list page with MENU_PREV and
		// no open level. The tap at 542 1004.5 picks a tab that again shows its Level 1, and Back
		// goes home.
		string[] s = HostRun.Screens(HostRun.Play(Start + OpenBook + "screen;key RightArrow;wait 60;screen;tap 542 1004.5;wait 60;screen;" + Back + "screen"));
		Assert.StartsWith("menu LEVELS", s[0]);
		// A dump is newline-separated lines, so this counts the tab buttons by line prefix.
		Assert.Equal(3, s[0].Split('\n').Count(l => l.StartsWith("button TAB")));
		Assert.Contains("text \"Level 1\"", s[0]);
		Assert.DoesNotContain("text \"Level 2\"", s[0]);
		Assert.Contains("button MENU_PREV", s[1]);
		Assert.DoesNotContain("text \"Level", s[1]);
		Assert.Contains("text \"Level 1\"", s[2]);
		Assert.StartsWith("menu HOME", s[3]);
	}

	[Fact]
	public void LevelCardShowsTheScoreOfAPlayedLevelAndOpensTheNext()
	{
		// The second drag fills the level after the first piece's 20 points, and the tap at 190.1
		// 94.4 goes from the complete screen to the level list. Card 1 then shows the score 40 and
		// card 2 shows 0, which means Level 2 is open but unplayed.
		string output = HostRun.Play(Start + OpenBook + PlaceFirstPiece + "drag 578.4 177.2 379.3 640;wait 120;screen;tap 190.1 94.4;wait 90;screen");
		Assert.StartsWith("menu COMPLETE", HostRun.Screens(output)[0]);
		string[] cards = HostRun.LastScreen(output);
		Assert.Equal("138 786.9", HostRun.At(output, "text \"40\""));
		Assert.Equal("286 786.9", HostRun.At(output, "text \"0\""));
		Assert.Contains("text \"Level 2\" at 286 818", cards);
		Assert.DoesNotContain(cards, l => l.StartsWith("text \"Level 3\""));
	}

	[Theory]
	[InlineData("key_score_ClassicTri12 50", OpenBook + "key RightArrow;wait 60;", "Level 13", "Level 14")]
	[InlineData("key_score_ClassicTri1 50", OpenBook + "tap 360 1004.5;wait 60;", "Level 1", "Level 2")]
	[InlineData("key_score_CharmTri1 50", "key RightArrow;wait 30;" + OpenBook, "Level 2", "Level 3")]
	public void LevelOpensOnlyWhenTheOneBeforeItInItsListHasAScore(string score, string script, string open, string locked)
	{
		// Each score string is "key value", which is split into the pair passed to Prefs. Row 1
		// pages to Level 13 after a score on Tri12. Row 2 opens another tab, where a ClassicTri1
		// score does not open Level 2. Row 3 checks the Charm list.
		string[] cards = HostRun.LastScreen(HostRun.Play(Start + script + "screen", HostRun.Prefs(score.Split(' '))));
		Assert.Contains(cards, l => l.StartsWith("text \"" + open + "\""));
		Assert.DoesNotContain(cards, l => l.StartsWith("text \"" + locked + "\""));
	}

	[Fact]
	public void PauseResumesRetriesAndGoesBackToTheLevelList()
	{
		// Pause then 75.5 75.5 resumes with the placed piece and its 20 points kept. Pause then
		// 198.2 151 retries, with score 0 and the cell empty. Pause then 75.5 217.1 returns to the
		// level list.
		string[] s = HostRun.Screens(HostRun.Play(Start + OpenBook + PlaceFirstPiece + Pause + "screen;tap 75.5 75.5;wait 60;screen;" + Pause + "tap 198.2 151;wait 90;screen;" + Pause + "tap 75.5 217.1;wait 90;screen"));
		Assert.StartsWith("menu PAUSE", s[0]);
		Assert.StartsWith("menu GAME", s[1]);
		Assert.Contains("text \"20\"", s[1]);
		Assert.Contains("cell 0 0 taken", s[1]);
		Assert.StartsWith("menu GAME", s[2]);
		Assert.Contains("text \"0\" at 114.6 1247", s[2]);
		Assert.Contains("cell 0 0 empty", s[2]);
		Assert.StartsWith("menu LEVELS", s[3]);
	}

	[Fact]
	public void UnlockgameOpensEveryLevelOfTheBookLastOpenedOnly()
	{
		// "unlockgame" is typed on the home screen after the Traditional book was opened, so all
		// 12 first-page levels open there and Level 13 appears on the next page. The Charm book,
		// reached by RightArrow, still has Level 2 locked.
		string[] s = HostRun.Screens(HostRun.Play(Start + OpenBook + Back + "type unlockgame;wait 5;" + OpenBook + "screen;key RightArrow;wait 60;screen;" + Back + "key RightArrow;wait 30;" + OpenBook + "screen"));
		Assert.Equal(12, s[0].Split('\n').Count(l => l.StartsWith("button GAME")));
		Assert.Contains("text \"Level 12\"", s[0]);
		Assert.Contains("text \"100\"", s[0]);
		Assert.Contains("text \"Level 13\"", s[1]);
		Assert.DoesNotContain("text \"Level 2\"", s[2]);
	}

	[Fact]
	public void ResetscoreTypedInPartsClearsProgressAndPercentages()
	{
		string prefs = HostRun.Prefs("key_score_ClassicTri1", "50", "key_score_ClassicTri2", "50", "key_book_complete_CLASSIC", "20");
		// "reset" and "score" are typed with a wait between them and still act as one code. s[0]
		// shows the seeded 20%; afterwards Level 2 is locked again and the book shows 0%.
		string[] s = HostRun.Screens(HostRun.Play(Start + "screen;type reset;wait 5;type score;wait 5;" + OpenBook + "screen;" + Back + "screen", prefs));
		Assert.Contains("text \"Traditional 20%\"", s[0]);
		Assert.DoesNotContain("text \"Level 2\"", s[1]);
		Assert.Contains("text \"Traditional 0%\"", s[2]);
	}
}
