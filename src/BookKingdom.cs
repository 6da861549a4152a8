/*
 * Sets up the kingdom-mode book, which is scored by LandsScore and has a single square-shaped
 * organizer.
 */
using System.Collections.Generic;

public class BookKingdom : Book
{
	public BookKingdom() : base(Mode.KINGDOM, Texting.BOOK_KINGDOM, false)
	{
		Counting = new LandsScore();
	}

    public override void InitBook()
    {
		base.InitBook();
		if (TabOrganizers != null)
		{
			return;
		}
		var shapesOrganizers = new List<ShapesOrganizer>();

		// Builds the organizer inline rather than through PrepareOrganizer. It parses the Kingdom
		// levels and the square pieces only when no KINGDOM organizer is cached yet, and
		// EstimateMax runs only on a fresh build.
		if (!ShapesOrganizer.IsAvailable(ShapesOrganizer.OrganizerType.KINGDOM))
		{
			var levelList = LevelParser.ParseLevelsData(Shape.SQR, Mode, "Files/Kingdom");
			var pieceList = PiecesParser.ParsePiecesData(Shape.SQR, "Files/PiecesSqr");
			var organizer = new ShapesOrganizer(ShapesOrganizer.OrganizerType.KINGDOM, Shape.SQR, levelList, pieceList, LevelsPerPage);
			Counting.EstimateMax(organizer);
			shapesOrganizers.Add(organizer);
		}
		else
		{
			shapesOrganizers.Add(ShapesOrganizer.GetOrganizer(ShapesOrganizer.OrganizerType.KINGDOM));
		}


		TabOrganizers = shapesOrganizers;
	}
}
