/*
 * Plays scripted games through HostRun and reads the tool counts, the score and the piece turns
 * back from the screen dumps with three helpers. Many tests seed counters with HostRun.Prefs
 * before the run and read the prefs file afterwards to check what was saved. The scripts are
 * joined from the constants below, and the drag points name the hand slots, the tools and the
 * board cells.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The tools at the bottom of the game screen (wheel, pick axe, furnace, chest, fill potion) and the
/// bonus chest after a gold level, played through the host on the first level of a book (seed 1:
/// four triangle cells, "two" pieces in the hand, a "one" piece in the chest).
/// </summary>
public class ToolTests
{
	/// <summary>
	/// Traditional and Charm end on the game screen after OK closes the help. Restart makes no OK
	/// tap and still ends on the game screen, as the tests assert, when it reuses prefs from an
	/// earlier run.
	/// </summary>
	const string Traditional = "wait 120;tap 360 603.3;wait 60;tap 139.9 862.4;wait 60;tap 360 66.1;wait 60;";
	const string Charm = "wait 120;key RightArrow;wait 60;tap 360 603.3;wait 60;tap 139.9 862.4;wait 60;tap 360 66.1;wait 60;";
	const string Restart = "wait 120;tap 360 603.3;wait 60;tap 139.9 862.4;wait 60;screen";
	// The third hand piece onto cells 0 0 and 0 1 (+20).
	const string PlaceTwo = "drag 432.8 177.2 340.7 640;wait 30;";
	/// <summary>
	/// BurnLast drags the last hand slot (x 578.4) onto the furnace.
	/// </summary>
	const string BurnLast = "drag 578.4 177.2 555.1 60.2;wait 30;";
	const string ChestPieceToCell2 = "drag 381.8 55.8 369.6 635;wait 30;";
	/// <summary>
	/// The same tool slot at 244.4 60.2 holds the fill potion on a Charm level, as the fill potion
	/// tests use it.
	/// </summary>
	const string AxeOnCell0 = "drag 244.4 60.2 331.1 714.7;wait 30;";

	[Fact]
	public void WheelTurnsEveryHandPieceAndTheChestPiece()
	{
		// The tap at 128.8 60.2 is the wheel.
		string output = HostRun.Play(Traditional + "screen;tap 128.8 60.2;wait 30;screen");
		string[] s = HostRun.Screens(output);
		// Before and after are keyed by position, so after[kv.Key] throws if any piece moved
		// instead of only turning. The count of 5 covers every unplaced piece: the hand plus the
		// chest's piece.
		Dictionary<string, string> before = Turns(s[0].Split('\n')), after = Turns(s[1].Split('\n'));
		Assert.Equal(5, before.Count);
		Assert.All(before, kv => Assert.NotEqual(kv.Value, after[kv.Key]));
		Assert.Contains("sound: chimes_magic_bell_ding_5_2", output);
	}

	[Fact]
	public void PickAxeBreaksAPlacedPieceAndItsCountIsKeptAfterARestart()
	{
		string prefs = HostRun.NewPrefs();
		// The axe count ends at 2, one below the 3 that a fresh prefs file shows in
		// ToolWithNoTargetSpendsNothing. The second run, reusing prefs, must read the same 2.
		string output = HostRun.Play(Traditional + PlaceTwo + "screen;" + AxeOnCell0 + "screen", prefs);
		Assert.Contains(HostRun.Screens(output)[0].Split('\n'), l => l.StartsWith("cell 0 0 taken"));
		string[] screen = HostRun.LastScreen(output);
		Assert.Contains(screen, l => l.StartsWith("cell 0 0 empty"));
		Assert.Contains(screen, l => l.StartsWith("cell 0 1 empty"));
		Assert.Contains("sound: pick_axe_stone_small_hit_mine_impact_01_2", output);
		Assert.Equal("2", CountBeside(screen, "InlayPickAxe"));

		string again = HostRun.Play(Restart, prefs);
		Assert.Equal("menu GAME", HostRun.LastScreen(again)[0]);
		Assert.Equal("2", CountBeside(HostRun.LastScreen(again), "InlayPickAxe"));
	}

	[Fact]
	public void FurnaceBurnsAPieceForHalfItsPoints()
	{
		// The first dump comes after the "two" placement (20), and the last comes after BurnLast
		// (10).
		string output = HostRun.Play(Traditional + PlaceTwo + "screen;" + BurnLast + "screen");
		Assert.Equal("20", Score(HostRun.Screens(output)[0].Split('\n')));
		Assert.Equal("10", Score(HostRun.LastScreen(output)));
		Assert.Contains("sound: fire_large_flames_magic_loop_01_2", output);
	}

	[Fact]
	public void ChestKeepsAOneCellPieceAndGivesItBack()
	{
		// The one-piece counter is one short of its frequency, so the slot freed by the first
		// placement gets a "one".
		string output = HostRun.Play(Traditional + PlaceTwo + "screen;drag 432.8 177.2 381.7 60.2;wait 30;screen;"
			+ ChestPieceToCell2 + "screen", HostRun.Prefs("key_one", "24"));
		// screens[0] shows a "one" in the slot freed by the placement. Dragging it to the chest
		// empties that slot and raises the chest to 4, and moving the chest piece onto cell 0 2
		// lowers it to 3.
		string[][] screens = HostRun.Screens(output).Select(s => s.Split('\n')).ToArray();
		Assert.Contains(screens[0], l => l.StartsWith("piece one") && l.EndsWith(" at 432.8 177.2"));
		Assert.DoesNotContain(screens[1], l => l.StartsWith("piece one") && l.EndsWith(" at 432.8 177.2"));
		Assert.Equal("4", CountBeside(screens[1], "InlayChest"));
		Assert.Contains(screens[2], l => l.StartsWith("cell 0 2 taken"));
		Assert.Equal("3", CountBeside(screens[2], "InlayChest"));
	}

	[Fact]
	public void FillPotionFillsAFreeCellOnACharmLevel()
	{
		// The potion dropped on cell 0 2 puts a "one" piece at the drop point, leaves 2 potions
		// and scores 10.
		string output = HostRun.Play(Charm + "drag 244.4 60.2 369.6 714.7;wait 30;screen");
		string[] screen = HostRun.LastScreen(output);
		Assert.Contains(screen, l => l.StartsWith("cell 0 2 taken"));
		Assert.Contains(screen, l => l.StartsWith("piece one") && l.EndsWith(" placed at 369.6 714.7"));
		Assert.Equal("2", CountBeside(screen, "InlayFillPotion"));
		Assert.Equal("10", Score(screen));
		Assert.Contains("sound: Island Loss 1_2", output);
	}

	[Fact]
	public void BonusChestAfterTheThirdGoldLevelOpensAndTheNextLevelStarts()
	{
		// The seeded PickAxe counter of 2 makes this gold win the third, so the complete screen
		// shows NEXT_CHEST instead of NEXT. The taps open the chest screen and then the chest
		// itself. After the 200-tick wait the next level (6 cells) starts, with the hammer raising
		// the axe count to 4.
		string output = HostRun.Play(Traditional + PlaceTwo + "drag 578.4 177.2 379.3 640;wait 120;screen;tap 360 94.4;wait 60;"
			+ "tap 360 403.1;wait 20;screen;wait 200;screen", HostRun.Prefs("key_tool_counter_PickAxe", "2"));
		string[][] screens = HostRun.Screens(output).Select(s => s.Split('\n')).ToArray();
		Assert.Equal("menu COMPLETE", screens[0][0]);
		Assert.Contains("button NEXT_CHEST at 360 94.4", screens[0]);
		Assert.DoesNotContain(screens[0], l => l.StartsWith("button NEXT at"));
		Assert.Equal("menu CHEST", screens[1][0]);
		Assert.Contains(screens[1], l => l.StartsWith("text \"+1 Hammer\""));
		Assert.Contains("sound: Builder_Game_Treasure_Chest_Open_2_2", output);
		Assert.Equal("menu GAME", screens[2][0]);
		Assert.Equal(6, screens[2].Count(l => l.StartsWith("cell ")));
		Assert.Equal("4", CountBeside(screens[2], "InlayPickAxe"));
	}

	[Fact]
	public void NoBonusChestBeforeTheThirdGoldLevelButTheCountGrows()
	{
		string prefs = HostRun.Prefs("key_tool_counter_PickAxe", "1");
		// With the counter at 1, this gold win only raises it to 2, as the saved prefs line shows.
		string output = HostRun.Play(Traditional + PlaceTwo + "drag 578.4 177.2 379.3 640;wait 120;screen", prefs);
		Assert.Contains("sound: Island Level Complete 2_2", output);
		Assert.Contains(HostRun.LastScreen(output), l => l.StartsWith("button NEXT at"));
		Assert.DoesNotContain(HostRun.LastScreen(output), l => l.StartsWith("button NEXT_CHEST"));
		Assert.Contains("key_tool_counter_PickAxe\t2", File.ReadAllLines(prefs));
	}

	[Fact]
	public void ToolWithNoCountLeftCannotBePicked()
	{
		// key_tool 0 leaves the axe at 0, so the drag picks nothing: the cell stays taken and no
		// pickup sound plays.
		string output = HostRun.Play(Traditional + PlaceTwo + AxeOnCell0 + "screen",
			HostRun.Prefs("key_init", "1", "key_init_1", "1", "key_tool", "0", "key_chest_count_CLASSIC", "3"));
		string[] screen = HostRun.LastScreen(output);
		Assert.Contains(screen, l => l.StartsWith("cell 0 0 taken"));
		Assert.DoesNotContain("sound: Sack Pickup 2_2", output);
		Assert.Equal("0", CountBeside(screen, "InlayPickAxe"));
	}

	[Theory]
	// The pick axe on an empty cell, away from every piece.
	[InlineData(Traditional, "drag 244.4 60.2 369.6 714.7;wait 30;", "InlayPickAxe", "3", "key_tool\t3")]
	// The fill potion twice on one cell: the second time the cell is taken.
	[InlineData(Charm, "drag 244.4 60.2 369.6 714.7;wait 30;drag 244.4 60.2 369.6 714.7;wait 30;", "InlayFillPotion", "2", "key_toolFillPotion\t2")]
	public void ToolWithNoTargetSpendsNothing(string start, string drops, string tool, string count, string saved)
	{
		string prefs = HostRun.NewPrefs();
		// The pickup sound plays even though the drop spends nothing; the count shown and the
		// saved prefs line both keep the count from before the drop.
		string output = HostRun.Play(start + drops + "screen", prefs);
		Assert.Contains("sound: Sack Pickup 2_2", output);
		Assert.Equal(count, CountBeside(HostRun.LastScreen(output), tool));
		Assert.Contains(saved, File.ReadAllLines(prefs));
	}

	[Fact]
	public void FurnaceGoesOutAfterABurnAndIsLitAgainByTheNextPlacement()
	{
		// The scores trace the furnace: the placement gives 20 and BurnLast gives 10. A second
		// burn while the furnace is out leaves 10. The chest piece placed raises it to 20 and
		// relights the furnace, so the last burn gives 10. Only two flame sounds play.
		string output = HostRun.Play(Traditional + PlaceTwo + BurnLast + "screen;drag 287.2 177.2 555.1 60.2;wait 30;screen;"
			+ ChestPieceToCell2 + "screen;drag 141.6 177.2 555.1 60.2;wait 30;screen");
		Assert.Equal(new[] { "10", "10", "20", "10" }, HostRun.Screens(output).Select(s => Score(s.Split('\n'))));
		Assert.Equal(2, output.Split('\n').Count(l => l == "sound: fire_large_flames_magic_loop_01_2"));
	}

	[Fact]
	public void ChestRefusesAPieceBiggerThanOneCell()
	{
		string prefs = HostRun.NewPrefs();
		// A "two" dropped on the chest is refused, so both the count shown and the saved count
		// stay 3.
		string output = HostRun.Play(Traditional + "drag 432.8 177.2 381.7 60.2;wait 30;screen", prefs);
		Assert.Equal("3", CountBeside(HostRun.LastScreen(output), "InlayChest"));
		Assert.Contains("key_chest_count_CLASSIC\t3", File.ReadAllLines(prefs));
	}

	[Fact]
	public void ChestCountIsSavedBetweenRuns()
	{
		string prefs = HostRun.Prefs("key_one", "24");
		// This run only stores the "one" in the chest; the Restart run reads the saved 4.
		HostRun.Play(Traditional + PlaceTwo + "drag 432.8 177.2 381.7 60.2;wait 30", prefs);
		string again = HostRun.Play(Restart, prefs);
		Assert.Equal("4", CountBeside(HostRun.LastScreen(again), "InlayChest"));
	}

	[Fact]
	public void SpendingAToolKeepsTheLevelFromGold()
	{
		// Four potions fill the four cells for a gold score, but a tool was used.
		string prefs = HostRun.Prefs("key_init", "1", "key_init_1", "1", "key_toolFillPotion", "4");
		// The four drops hit the four cells; the level completes with the non-gold sound and
		// writes no key_golden_ line.
		string output = HostRun.Play(Charm + "drag 244.4 60.2 331.1 714.7;wait 30;drag 244.4 60.2 350.4 725.9;wait 30;"
			+ "drag 244.4 60.2 369.6 714.7;wait 30;drag 244.4 60.2 388.9 725.9;wait 120;screen", prefs);
		Assert.Equal("menu COMPLETE", HostRun.LastScreen(output)[0]);
		Assert.Contains("sound: Island Level Complete 1_2", output);
		Assert.DoesNotContain("sound: Island Level Complete 2_2", output);
		Assert.DoesNotContain(File.ReadAllLines(prefs), l => l.StartsWith("key_golden_"));
	}

	/// <summary>
	/// The turn of each unplaced piece, by its position.
	/// </summary>
	static Dictionary<string, string> Turns(string[] screen)
	{
		// The key is the " at x y" suffix, and two pieces at one point would make ToDictionary
		// throw. Field 3 of "piece NAME turn N at ..." is N.
		return screen.Where(l => l.StartsWith("piece ") && !l.Contains(" placed "))
			.ToDictionary(l => l.Substring(l.LastIndexOf(" at ")), l => l.Split(' ')[3]);
	}

	/// <summary>
	/// The text nearest the object: a tool's or the chest's count.
	/// </summary>
	static string CountBeside(string[] screen, string what)
	{
		float[] p = HostRun.Pos(screen.First(l => l.StartsWith(what + " at ")));
		// The count is the text nearest the object by Euclidean distance. First throws if the
		// object or any text is missing, and Split('"')[1] is the quoted text.
		string text = screen.Where(l => l.StartsWith("text ")).OrderBy(l => Distance(HostRun.Pos(l), p)).First();
		return text.Split('"')[1];
	}

	/// <summary>
	/// The score is the topmost text of the game screen.
	/// </summary>
	static string Score(string[] screen)
	{
		// Larger y is higher on screen: the score, for example at 114.6 1247, has the largest y of
		// the game screen's texts.
		return screen.Where(l => l.StartsWith("text ")).OrderByDescending(l => HostRun.Pos(l)[1]).First().Split('"')[1];
	}

	static float Distance(float[] a, float[] b)
	{
		return (float)Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[1] - b[1]) * (a[1] - b[1]));
	}
}
