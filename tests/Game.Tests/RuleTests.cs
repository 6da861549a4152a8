using System.Collections.Generic;
using System.Linq;
using Xunit;
using static PlayTests;

public class RuleTests
{
	const string Charm = "wait 120;key RightArrow;wait 60;tap 360 603.3;wait 60;tap 139.9 862.4;wait 60;tap 360 66.1;wait 60";

	static float[] Between(string[] screen, int r1, int c1, int r2, int c2)
	{
		float[] a = HostRun.Pos(Cell(screen, r1, c1)), b = HostRun.Pos(Cell(screen, r2, c2));
		return new[] { (a[0] + b[0]) / 2, (a[1] + b[1]) / 2 };
	}

	static bool IsTaken(string[] screen, int row, int col)
	{
		return Cell(screen, row, col).Contains(" taken ");
	}

	static string[] Twos(string[] screen)
	{
		return Hand(screen).Where(l => l.StartsWith("piece two ")).ToArray();
	}

	/// <summary>
	/// Two two-cell pieces on level 1: the second one dropped off the board goes back, the first
	/// lies where it fits, then the second, dropped over a taken cell where no free cells fit it,
	/// stays out.
	/// </summary>
	[Theory]
	[InlineData(178f, 6, 1, 0, 1, 0, 2, 0, 0, 0, 0, 1)]
	[InlineData(360f, 4, 0, 1, 0, 1, 1, 1, 0, 0, 1, 0)]
	[InlineData(542f, 6, 0, 1, 1, 2, 1, 0, 2, 1, 3, 1)]
	public void ClosestMatchTakesFreeCellsThatFitOnly(float tab, int turns, int turnA, int ra1, int ca1, int ra2, int ca2, int turnB, int rb1, int cb1, int rb2, int cb2)
	{
		string script = Open(tab);
		string[] start = Screen(script);
		string a = Twos(start)[0], b = Twos(start)[1];

		script += ";" + Drop(b, int.Parse(b.Split(' ')[3]), turns, 360, 400);
		string[] off = Screen(script);
		Assert.Equal(0, Taken(off));
		Assert.DoesNotContain(b, off);

		float[] at = Between(start, ra1, ca1, ra2, ca2);
		script += ";" + Drop(a, turnA, turns, at[0], at[1]);
		string[] fit = Screen(script);
		Assert.Equal(2, Taken(fit));
		Assert.True(IsTaken(fit, ra1, ca1) && IsTaken(fit, ra2, ca2));
		Assert.Contains("text \"20\" at 114.6 1247", fit);
		Assert.Contains(b, fit);

		at = Between(start, rb1, cb1, rb2, cb2);
		string[] taken = Screen(script + ";" + Drop(b, turnB, turns, at[0], at[1]));
		Assert.Equal(2, Taken(taken));
		Assert.Contains("text \"20\" at 114.6 1247", taken);
		Assert.Single(taken, l => l.Contains(" placed "));
	}

	[Fact]
	public void ClosestMatchKeepsTriangleOrientation()
	{
		// Turns 0 and 3 lie as "/ /" on cells 0-1 or 2-3, turns 1 and 4 as "\ \" on cells 1-2.
		string script = Open(178);
		string[] start = Screen(script);
		string[] hand = Twos(start);
		float[] left = Between(start, 0, 0, 0, 1), right = Between(start, 0, 2, 0, 3);
		script += ";" + Drop(hand[0], 0, 6, left[0], left[1]);
		string[] wrong = Screen(script + ";" + Drop(hand[1], 1, 6, right[0], right[1]));
		Assert.Equal(2, Taken(wrong));
		Assert.False(IsTaken(wrong, 0, 2) || IsTaken(wrong, 0, 3));

		Assert.Equal("menu COMPLETE", Screen(script + ";" + Drop(hand[1], 3, 6, right[0], right[1]))[0]);
	}

	/// <summary>
	/// Charm level 1 is a row of triangles coloured 1122 and its pieces are two-cell ones of colour
	/// 1 or 2: a piece of colour 1 is refused on the cells of colour 2, one of colour 2 lies there.
	/// </summary>
	[Fact]
	public void ClosestMatchPutsColouredPiecesOnTheirColourOnly()
	{
		string script = Charm;
		string[] start = Screen(script);
		float[][] pair = { Between(start, 0, 0, 0, 1), Between(start, 0, 2, 0, 3) };
		string[] ones = Hand(start).Where(l => l.Contains(" colour 1 ")).ToArray();
		string two = Hand(start).First(l => l.Contains(" colour 2 "));

		script += ";" + Drop(ones[0], 0, 6, pair[0][0], pair[0][1]);
		string[] refused = Screen(script + ";" + Drop(ones[1], 0, 6, pair[1][0], pair[1][1]));
		Assert.Equal(2, Taken(refused));
		Assert.False(IsTaken(refused, 0, 2) || IsTaken(refused, 0, 3));
		Assert.Equal("menu COMPLETE", Screen(script + ";" + Drop(two, 0, 6, pair[1][0], pair[1][1]))[0]);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(24, 1)]
	[InlineData(31, 1)]
	[InlineData(32, 2)]
	[InlineData(39, 2)]
	[InlineData(40, 3)]
	public void StarsFollowTheThresholdsOfTheEstimatedMaximum(int score, int stars)
	{
		ShapePattern pattern = new ShapePattern(Shape.SQR, Mode.CLASSIC, "Sqr1", new int[,] { { 1, 1 }, { 1, 1 } }, new int[,] { { 1, 1 }, { 1, 1 } }, new[] { "one" });
		pattern.MaxEst = 40;
		ScoreModule score40 = new ScoreModule();
		Assert.Equal(24, score40.GetMinScore(40));
		Assert.Equal(32, score40.GetMedScore(40));
		Assert.Equal(stars, score40.GetStars(pattern, score));
	}

	[Fact]
	public void EstimateMaxFillsTheBoardWithThePieceThatPaysMostPerCell()
	{
		ShapePattern small = new ShapePattern(Shape.SQR, Mode.CLASSIC, "Sqr1", new int[,] { { 1, 1 }, { 1, 1 } }, new int[,] { { 1, 1 }, { 1, 1 } }, new[] { "one", "two", "three" });
		ShapePattern wide = new ShapePattern(Shape.SQR, Mode.CLASSIC, "Sqr2", new int[,] { { 1, 1, 1 }, { 1, 1, 0 } }, new int[,] { { 1, 1, 1 }, { 1, 1, 0 } }, new[] { "one" });
		List<PiecePattern> pieces = new List<PiecePattern>
		{
			new PiecePattern(Shape.SQR, "one", new int[,] { { 1 } }, 10),
			new PiecePattern(Shape.SQR, "two", new int[,] { { 1, 1 } }, 30),
			new PiecePattern(Shape.SQR, "three", new int[,] { { 1, 1, 1 } }, 30),
		};
		ShapesOrganizer organizer = new ShapesOrganizer(ShapesOrganizer.OrganizerType.CLASSIC_SQR, Shape.SQR, new List<ShapePattern> { small, wide }, pieces, 12);
		new ScoreModule().EstimateMax(organizer);
		Assert.Equal(60, small.MaxEst);
		Assert.Equal(50, wide.MaxEst);
	}

	/// <summary>
	/// The fill potion (Charm) fills the board cell under its tip: none off the board, one of the
	/// two on the edge between cells, the cell itself on a cell.
	/// </summary>
	[Fact]
	public void FillPotionFindsTheCellUnderItsTip()
	{
		string script = Charm;
		string[] start = Screen(script);
		float[] potion = HostRun.Pos(start.First(l => l.StartsWith("InlayFillPotion ")));
		float[] edge = Between(start, 0, 0, 0, 1), cell = HostRun.Pos(Cell(start, 0, 3));
		string drag = ";drag {0} {1} {2} {3};wait 30";

		script += F(drag, potion[0], potion[1], 360, 400);
		string[] off = Screen(script);
		Assert.Equal(0, Taken(off));
		Assert.Contains("text \"3\" at 282.6 96.3", off);

		script += F(drag, potion[0], potion[1], edge[0], edge[1]);
		string[] between = Screen(script);
		Assert.Equal(1, Taken(between));
		Assert.True(IsTaken(between, 0, 0) || IsTaken(between, 0, 1));

		string[] on = Screen(script + F(drag, potion[0], potion[1], cell[0], cell[1]));
		Assert.Equal(2, Taken(on));
		Assert.True(IsTaken(on, 0, 3));
		Assert.Contains("text \"1\" at 282.6 96.3", on);
	}

	/// <summary>
	/// The pick axe breaks the piece under its tip: nothing beside the placed piece, the piece
	/// when the tip is on it.
	/// </summary>
	[Fact]
	public void PickAxeFindsThePieceUnderItsTip()
	{
		string script = Place(Open(178), 6);
		string[] placed = Screen(script);
		float[] axe = HostRun.Pos(placed.First(l => l.StartsWith("InlayPickAxe ")));
		float[] beside = HostRun.Pos(Cell(placed, 0, 2)), on = HostRun.Pos(Cell(placed, 0, 0));
		string drag = ";drag {0} {1} {2} {3};wait 30";

		script += F(drag, axe[0], axe[1], beside[0], beside[1]);
		string[] missed = Screen(script);
		Assert.Equal(2, Taken(missed));
		Assert.Contains("text \"3\" at 282.6 96.3", missed);

		string output = HostRun.Play(script + F(drag, axe[0], axe[1], on[0], on[1]) + ";screen");
		string[] broken = HostRun.LastScreen(output);
		Assert.Equal(0, Taken(broken));
		Assert.DoesNotContain(broken, l => l.Contains(" placed "));
		Assert.Contains("text \"2\" at 282.6 96.3", broken);
		Assert.Contains("sound: pick_axe_stone_small_hit_mine_impact_01_2", output);
	}
}
