/*
 * Sets up the enigma-mode book with a ScoreModule and one info page. On the first InitBook it
 * builds triangle, square and hex organizers, reusing any that are already cached, and the early
 * return makes later calls do nothing.
 */
using System.Collections.Generic;

public class BookEnigma : Book
{
	public BookEnigma() : base(Mode.ENIGMA, Texting.BOOK_ENIGMA, false)
	{
		Counting = new ScoreModule();
		InfoPages = new[]
		{
			Info.ENIGMA_PLACE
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

		shapesOrganizers.Add(PrepareOrganizer(ShapesOrganizer.OrganizerType.ENIGMA_TRI, Shape.TRI, Mode, "EnigmaTri", "PiecesTri"));
		shapesOrganizers.Add(PrepareOrganizer(ShapesOrganizer.OrganizerType.ENIGMA_SQR, Shape.SQR, Mode, "EnigmaSqr", "PiecesSqr"));
		shapesOrganizers.Add(PrepareOrganizer(ShapesOrganizer.OrganizerType.ENIGMA_HEX, Shape.HEX, Mode, "EnigmaHex", "PiecesHex"));

		TabOrganizers = shapesOrganizers;
	}
}
