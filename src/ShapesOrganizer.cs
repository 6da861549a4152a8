/*
 * Holds the levels and piece definitions for one shape and mode, pages through the levels, and
 * registers itself in a static table keyed by its type so that books can reuse it. Every page
 * change is saved through DataStorage. Piece names may begin with an uppercase character, which is
 * split off before the piece is looked up.
 */
using System;
using System.Collections.Generic;

public class ShapesOrganizer
{
	public enum OrganizerType
	{
		CLASSIC_TRI,
		CLASSIC_SQR,
		CLASSIC_HEX,
		CHARM_TRI,
		CHARM_SQR,
		CHARM_HEX,
		ENIGMA_TRI,
		ENIGMA_SQR,
		ENIGMA_HEX,
		KINGDOM
	}

	public OrganizerType organizerType;
	public Shape shapeType;
	public List<ShapePattern> Levels;
	public Dictionary<string, PiecePattern> piecesDictionary;
	public int MaxPage { get; set; }

	public int Page
	{
		get { return _currentPage; }
		set
		{
			_currentPage = value;
			DataStorage.UpdateOrganizerPage(this, _currentPage);
		}
	}

	public static Dictionary<OrganizerType, ShapesOrganizer> organizers = new Dictionary<OrganizerType, ShapesOrganizer>();
	private int levelsPerPage;
	private int _currentPage;
	public ShapesOrganizer(OrganizerType organizerType, Shape shapeType, List<ShapePattern> newShapeList, List<PiecePattern> newPiecesList,
		int levelsPerPage)
	{
		this.organizerType = organizerType;
		Levels = newShapeList;
		this.shapeType = shapeType;
		piecesDictionary = new Dictionary<string, PiecePattern>();
		for (int i = 0; i < newPiecesList.Count; i++)
		{
			// Pieces are keyed by rawName, so a later duplicate name replaces the earlier one.
			piecesDictionary[newPiecesList[i].rawName] = newPiecesList[i];
		}
		this.levelsPerPage = levelsPerPage;
		// Uses the same last-page rule as Book: 12 levels at 12 per page give 0, and 13 levels
		// give 1.
		MaxPage = Levels.Count/levelsPerPage - 1;
		if (Levels.Count%levelsPerPage != 0)
		{
			MaxPage += 1;
		}
		// The saved page is restored before registration, and a newer organizer of the same type
		// replaces the older one in the table.
		_currentPage = DataStorage.GetOrganizerPage(this);
		organizers[organizerType] = this;
	}

	public static bool IsAvailable(OrganizerType type)
	{
		return organizers.ContainsKey(type);
	}

	public static ShapesOrganizer GetOrganizer(OrganizerType type)
	{
		// Throws KeyNotFoundException for a type that was never built, so check IsAvailable first.
		return organizers[type];
	}

	public void UpdatePage(ShapePattern shapesLevel)
	{
		for (int i = 0; i < Levels.Count; i++)
		{
			if (Levels[i] == shapesLevel)
			{
				Page = i/levelsPerPage;
				break;
			}
		}
	}

	public List<ShapePattern> GetPageLevels()
	{
		var list = new List<ShapePattern>();

		for (var i = Page*levelsPerPage; i < Page*levelsPerPage + levelsPerPage && i < Levels.Count; i++)
		{
			list.Add(Levels[i]);
		}

		return list;
	}

	public PiecePattern GetPieceData(string pieceName)
	{
		return piecesDictionary[GetRawPiece(pieceName)];
	}

	public char GetColorChar(string pieceName)
	{
		// For "Rabc" this returns 'R' and the raw name "abc". A lowercase first letter gives
		// P_NEUTRAL and leaves the name unchanged. An empty name throws.
		return Char.IsUpper(pieceName[0]) ? pieceName[0] : PiecePattern.P_NEUTRAL;
	}

	public string GetRawPiece(string pieceName)
	{
		return Char.IsUpper(pieceName[0]) ? pieceName.Substring(1) : pieceName;
	}
}
