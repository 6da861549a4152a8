using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class PlayTests
{
	/// <summary>
	/// From the start to level 1 of the Traditional tab at x (178 TRI, 360 SQR, 542 HEX), up to
	/// its help pages.
	/// </summary>
	internal static string OpenHelp(float tab)
	{
		return F("wait 120;tap 360 603.3;wait 60;tap {0} 1004.5;wait 60;tap 139.9 862.4;wait 60", tab);
	}

	internal static string Open(float tab)
	{
		return OpenHelp(tab) + ";tap 360 66.1;wait 60";
	}

	internal static string[] Screen(string script, string prefs = null)
	{
		return HostRun.LastScreen(HostRun.Play(script + ";screen", prefs));
	}

	internal static string F(string format, params object[] args)
	{
		return string.Format(CultureInfo.InvariantCulture, format, args);
	}

	/// <summary>
	/// The pieces waiting in the hand (the chest's piece lies lower).
	/// </summary>
	internal static string[] Hand(string[] screen)
	{
		return screen.Where(l => l.StartsWith("piece ") && !l.Contains(" placed ") && HostRun.Pos(l)[1] > 150 && HostRun.Pos(l)[1] < 200).ToArray();
	}

	internal static int Taken(string[] screen)
	{
		return screen.Count(l => l.StartsWith("cell ") && l.Contains(" taken "));
	}

	internal static string Cell(string[] screen, int row, int col)
	{
		return screen.First(l => l.StartsWith(F("cell {0} {1} ", row, col)));
	}

	/// <summary>
	/// Holds the hand piece, turns it to turn with right taps and lets it go with the piece over
	/// (x, y): the held piece is drawn about 80 px above the pointer.
	/// </summary>
	internal static string Drop(string piece, int turn, int turns, float x, float y)
	{
		float[] p = HostRun.Pos(piece);
		int k = (turn - int.Parse(piece.Split(' ')[3]) + turns) % turns;
		return F("down {0} {1};", p[0], p[1]) + string.Concat(Enumerable.Repeat("rtap;", k)) + F("move {0} {1};wait 10;up;wait 30", x, y - 80);
	}

	/// <summary>
	/// Lays one hand piece on the first empty cell, trying each piece in each turn; one-cell
	/// pieces last, so a row of triangles is not split into single cells.
	/// </summary>
	internal static string Place(string script, int turns)
	{
		string[] screen = Screen(script);
		float[] cell = HostRun.Pos(screen.First(l => l.StartsWith("cell ") && l.Contains(" empty ")));
		foreach (string piece in Hand(screen).OrderBy(l => l.StartsWith("piece one ")))
		{
			for (int turn = 0; turn < turns; turn++)
			{
				string next = script + ";" + Drop(piece, turn, turns, cell[0], cell[1]);
				string[] after = Screen(next);
				if (after[0] != "menu GAME" || Taken(after) > Taken(screen)) return next;
			}
		}
		throw new Exception("no hand piece fits: " + string.Join("\n", screen));
	}

	/// <summary>
	/// Drops the first hand piece in the furnace.
	/// </summary>
	internal static string Burn(string script)
	{
		string[] screen = Screen(script);
		float[] furnace = HostRun.Pos(screen.First(l => l.StartsWith("InlayFurnace ")));
		float[] piece = HostRun.Pos(Hand(screen)[0]);
		return script + F(";drag {0} {1} {2} {3};wait 30", piece[0], piece[1], furnace[0], furnace[1]);
	}

	internal static string Fill(string script, int turns)
	{
		while (Screen(script)[0] == "menu GAME") script = Place(script, turns);
		return script;
	}

	[Theory]
	[InlineData(178f, 6, "ClassicTri1", "40")]
	[InlineData(360f, 4, "ClassicSqr1", "40")]
	[InlineData(542f, 6, "ClassicHex1", "30")]
	public void PlayFillsTheFirstLevelOfEachShape(float tab, int turns, string key, string max)
	{
		Assert.Equal("menu INFO", Screen(OpenHelp(tab))[0]);

		string script = Open(tab);
		string[] start = Screen(script);
		Assert.Equal("menu GAME", start[0]);
		string piece = Hand(start)[0];
		float[] p = HostRun.Pos(piece);
		string[] beside = Screen(script + F(";tap {0} 300;wait 20", p[0]));
		Assert.Equal(Hand(start), Hand(beside));
		// A tapped piece turns and stays lifted until another piece is taken, then goes home.
		script += F(";tap {0} {1};wait 20", p[0], p[1]);
		string tapped = HostRun.Play(script + ";screen");
		Assert.Contains("sound: chimes_magic_bell_ding_5_2", tapped);
		Assert.DoesNotContain(piece, HostRun.LastScreen(tapped));
		string[] name = piece.Split(' ');

		script = Place(script, turns);
		string[] first = Screen(script);
		Assert.Contains(F("piece {0} turn {1} at {2} {3}", name[1], (int.Parse(name[3]) + 1) % turns, p[0], p[1]), first);
		int points = int.Parse(Regex.Match(string.Join("\n", first), "text \"\\+(\\d+)\"").Groups[1].Value);
		Assert.Contains(first, l => l.StartsWith(F("text \"{0}\" at ", points)) && HostRun.Pos(l)[1] > 1200);
		Assert.Contains(first, l => l.StartsWith("piece ") && l.Contains(" placed "));

		string prefs = HostRun.NewPrefs();
		string output = HostRun.Play(Fill(script, turns) + ";screen;tap 190.1 94.4;wait 60;screen", prefs);
		string complete = output.Substring(output.IndexOf("menu COMPLETE"));
		Assert.Contains("sound: Island Level Complete 2_2", output);
		Assert.Contains("text \"LEVEL COMPLETED!\"", complete);
		Assert.Contains("text \"" + max + "\"", complete);
		Assert.Contains("text \"New Highscore!\"", complete);
		string[] levels = HostRun.LastScreen(output);
		Assert.Equal("menu LEVELS", levels[0]);
		Assert.Contains(levels, l => l.StartsWith("text \"" + max + "\""));
		Assert.Contains(levels, l => l.StartsWith("text \"Level 2\""));
		string[] saved = File.ReadAllLines(prefs);
		Assert.Contains("key_stars_" + key + "\t3", saved);
		Assert.Contains("key_golden_" + key + "\t1", saved);
	}

	[Fact]
	public void CompleteScreenGoesToTheLevelListRetryAndNextLevelWithAnAdOnTheFourthWin()
	{
		string script = Fill(Open(178), 6) + ";tap 190.1 94.4;wait 60";
		string[] levels = Screen(script);
		Assert.Equal("menu LEVELS", levels[0]);
		Assert.Contains("text \"Level 2\" at 286 818", levels);

		script = Fill(script + ";tap 139.9 862.4;wait 60", 6) + ";tap 360 94.4;wait 60";
		string[] retry = Screen(script);
		Assert.Equal("menu GAME", retry[0]);
		Assert.Equal(0, Taken(retry));
		// A burned piece keeps the next wins under gold, so no bonus chest comes between. The
		// fourth win is the first the ad rules let through: the ad plays 2 s later and the buttons
		// come back after it.
		script = Fill(Burn(Fill(Burn(script), 6) + ";tap 360 94.4;wait 60"), 6);
		string output = HostRun.Play(script + ";screen;wait 200;screen;tap 529.9 94.4;wait 60;screen");
		string[] parts = output.Split("menu COMPLETE");
		Assert.Equal(3, parts.Length);
		Assert.DoesNotContain("ad shown", parts[0]);
		Assert.DoesNotContain("button NEXT", parts[1]);
		Assert.Contains("text \"Best: 40\"", parts[1]);
		Assert.Contains("ad shown", parts[1]);
		Assert.Contains("button NEXT", parts[2]);
		string[] next = HostRun.LastScreen(output);
		Assert.Equal("menu GAME", next[0]);
		Assert.Equal(6, next.Count(l => l.StartsWith("cell ") && l.Contains(" empty ")));
	}

	[Fact]
	public void FailedScreenAfterABurnedPieceOffersRetryAndTheLevelList()
	{
		string script = Place(Burn(Place(Burn(Open(178)), 6)), 6);
		string output = HostRun.Play(script + ";wait 30;screen");
		string[] failed = HostRun.LastScreen(output);
		Assert.Equal("menu FAILED", failed[0]);
		Assert.Contains("sound: Island Loss 1_2", output);
		Assert.Contains("text \"LEVEL FAILED!\" at 360 1185.6", failed);
		Assert.Contains("text \"20\" at 360 236", failed);

		string[] retry = Screen(script + ";wait 30;tap 444.9 94.4;wait 60");
		Assert.Equal("menu GAME", retry[0]);
		Assert.Equal(0, Taken(retry));
		Assert.Contains("text \"0\" at 114.6 1247", retry);
		string[] levels = Screen(script + ";wait 30;tap 275.1 94.4;wait 60");
		Assert.Equal("menu LEVELS", levels[0]);
		Assert.Contains("text \"0\" at 138 786.9", levels);
		Assert.DoesNotContain(levels, l => l.StartsWith("text \"Level 2\""));
	}
}
