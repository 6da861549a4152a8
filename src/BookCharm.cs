/*
 * Sets up the charm-mode book: FillPotion as its tool, a ScoreModule, and two info pages. On the
 * first InitBook it builds triangle, square and hex organizers, reusing any that are already
 * cached.
 */
using System.Collections.Generic;

public class BookCharm : Book
{
	public BookCharm() : base(Mode.CHARM, Texting.BOOK_CHARM, false)
	{
		Tool = Tool.FillPotion;
		Counting = new ScoreModule();
		InfoPages = new[]
		{
			Info.CHARM_PLACE,
			Info.CHARM_TOOLS
		};
	}

	public override void InitBook()
	{
		base.InitBook();
		// Returning early keeps repeated calls from rebuilding and re-flattening the tabs.
		if (TabOrganizers != null)
		{
			return;
		}

		var shapesOrganizers = new List<ShapesOrganizer>();

		shapesOrganizers.Add(PrepareOrganizer(ShapesOrganizer.OrganizerType.CHARM_TRI, Shape.TRI, Mode, "CharmTri", "PiecesTri"));
		shapesOrganizers.Add(PrepareOrganizer(ShapesOrganizer.OrganizerType.CHARM_SQR, Shape.SQR, Mode, "CharmSqr", "PiecesSqr"));
		shapesOrganizers.Add(PrepareOrganizer(ShapesOrganizer.OrganizerType.CHARM_HEX, Shape.HEX, Mode, "CharmHex", "PiecesHex"));

		TabOrganizers = shapesOrganizers;
	}
}
