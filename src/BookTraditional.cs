/*
 * Sets up the classic-mode book, the only tabbed one, so its constructor reads the saved tab from
 * DataStorage instead of using -1. InitBook builds or reuses the triangle, square and hex
 * organizers once and returns early on later calls.
 */
using System.Collections.Generic;

public class BookTraditional : Book
{
	public BookTraditional() : base(Mode.CLASSIC, Texting.BOOK_TRADITIONAL, true)
	{
		Counting = new ScoreModule();
		InfoPages = new[]
		{
			Info.TRADITIONAL_PLACE,
			Info.TRADITIONAL_TOOLS
		};
	}

    public override void InitBook()
    {
		base.InitBook();
		if (TabOrganizers != null)
		{
			return;
		}
		var shapesOrganizers = new List<ShapesOrganizer>();

		shapesOrganizers.Add(PrepareOrganizer(ShapesOrganizer.OrganizerType.CLASSIC_TRI, Shape.TRI, Mode, "ClassicTri", "PiecesTri"));
		shapesOrganizers.Add(PrepareOrganizer(ShapesOrganizer.OrganizerType.CLASSIC_SQR, Shape.SQR, Mode, "ClassicSqr", "PiecesSqr"));
		shapesOrganizers.Add(PrepareOrganizer(ShapesOrganizer.OrganizerType.CLASSIC_HEX, Shape.HEX, Mode, "ClassicHex", "PiecesHex"));


		TabOrganizers = shapesOrganizers;
	}
}
