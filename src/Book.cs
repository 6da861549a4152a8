/*
 * Models the level book for one game mode. Its levels are either a single interleaved list with
 * its own paging or a set of tabs that each hand paging to a ShapesOrganizer. A subclass builds
 * its organizers in InitBook and assigns TabOrganizers, which flattens them and restores the saved
 * page. A _currentTab of -1 selects the flat list everywhere. Page and tab changes are written
 * through DataStorage, and the static books table maps each mode to its book.
 */
using System.Collections.Generic;
using UnityEngine;

public class Book
{
	public static Book currentBook;

	public static Dictionary<Mode, Book> books = new Dictionary<Mode, Book>();

	protected int _currentTab;
	protected int _maxPage;

	private int _page;
	private List<ShapePattern> shapes;

	private List<ShapesOrganizer> _tabOrganizers;

	public int LevelsPerRow = 4;
	public int RowsPerPage = 3;
	public int LevelsPerPage = 12;

	public Mode Mode { get; set; }
	public string BookName { get; set; }
	public ScoreModule Counting { get; set; }
	public Tool Tool { get; set; }
	public Info[] InfoPages { get; set; }
	public bool Tabbed { get; set; }

	public List<ShapesOrganizer> TabOrganizers
	{
		get { return _tabOrganizers; }
		set
		{
			_tabOrganizers = value;
			shapes = new List<ShapePattern>();
			var levelIndex = 0;
			var tabIndex = 0;
			// Interleaves the levels round-robin across the tabs. With tabs A and B of two levels
			// each, the list becomes A0, B0, A1, B1. The loop ends when the next tab has no level
			// at the current depth.
			while (levelIndex < _tabOrganizers[tabIndex].Levels.Count)
			{
				shapes.Add(_tabOrganizers[tabIndex].Levels[levelIndex]);
				tabIndex++;
				if (tabIndex >= _tabOrganizers.Count)
				{
					tabIndex = 0;
					levelIndex++;
				}
			}

			// Stores the page count, rounded up, as the last page index. For 25 levels at 12 per
			// page: 25/12-1 = 1, plus 1 for the remainder, so _maxPage is 2 and the pages are 0 to
			// 2.
			_maxPage = shapes.Count/LevelsPerPage - 1;
			if (shapes.Count%LevelsPerPage != 0)
			{
				_maxPage++;
			}
			// Restoring the saved page reads Mode, which the constructor has already set.
			_page = DataStorage.GetBookPage(this);
		}
	}

	public int Tab
	{
		get { return _currentTab; }
		set
		{
			_currentTab = value;
			DataStorage.UpdateBookTab(Mode, _currentTab);
		}
	}

	public int Page
	{
		get
		{
			// When _currentTab is -1, the page is kept here and saved under the book's mode.
			// Otherwise the selected organizer owns the page and saves it.
			if (_currentTab == -1)
			{
				return _page;
			}
			else
			{
				return TabOrganizers[_currentTab].Page;
			}
		}
		set
		{
			if (_currentTab == -1)
			{
				_page = value;
				DataStorage.UpdateBookPage(this, _page);
			}
			else
			{
				TabOrganizers[_currentTab].Page = value;
			}
		}
	}

	public int MaxPage
	{
		get
		{
			if (_currentTab == -1)
			{
				return _maxPage;
			}
			else
			{
				return TabOrganizers[_currentTab].MaxPage;
			}
		}
	}

	public List<ShapePattern> PageLevels
	{
		get
		{
			if (_currentTab == -1)
			{
				var pageLevels = new List<ShapePattern>();
				// Page 1 at 12 per page covers indices 12 to 23, cut short at the end of the list.
				var start = Page*LevelsPerPage;
				for (int i = start; i < start + LevelsPerPage && i < shapes.Count; i++)
				{
					pageLevels.Add(shapes[i]);
				}
				return pageLevels;
			}
			else
			{
				return TabOrganizers[_currentTab].GetPageLevels();
			}
		}
	}


	public Book(Mode bookMode, string bookName, bool tabbed)
	{
		Mode = bookMode;
		BookName = bookName;
		Tabbed = tabbed;
		if (!Tabbed)
		{
			_currentTab = -1;
		}
		else
		{
			_currentTab = DataStorage.GetBookTab(this);
		}
		Tool = Tool.PickAxe;
	}

	public static void AddBook(Book book)
	{
		books.Add(book.Mode, book);
	}

	public virtual void InitBook()
	{
	}

	public bool IsLocked(ShapePattern shapePattern)
	{
		if (_currentTab == -1)
		{
			// In the flat list, a level is locked when the level before it scores 0 and it has no
			// score of its own; the first level is never locked. A tabbed book checks only the
			// previous level within the same organizer.
			int shapesIndex = shapes.IndexOf(shapePattern);
			return shapesIndex != 0 && DataStorage.GetLevelScore(shapes[shapesIndex - 1]) == 0 &&
			       DataStorage.GetLevelScore(shapePattern) == 0;
		}
		else
		{
			var organizer = GetShapeOrganizer(shapePattern);
			int tabLevelsIndex = organizer.Levels.IndexOf(shapePattern);
			return tabLevelsIndex != 0 && DataStorage.GetLevelScore(organizer.Levels[tabLevelsIndex - 1]) == 0;
		}
	}

	public ShapesOrganizer GetShapeOrganizer(ShapePattern shapePattern)
	{
		for (int i = 0; i < TabOrganizers.Count; i++)
		{
			if (TabOrganizers[i].Levels.Contains(shapePattern))
			{
				return TabOrganizers[i];
			}
		}

		return null;
	}

	public ShapePattern NextShape(ShapePattern currentShape)
	{
		if (_currentTab == -1)
		{
			int shapesIndex = shapes.IndexOf(currentShape);
			if (shapesIndex + 1 < shapes.Count)
			{
				return shapes[shapesIndex + 1];
			}
			else
			{
				return null;
			}
		}

		else
		{
			var currentTabOrganizer = GetShapeOrganizer(currentShape);
			int tabLevelsIndex = currentTabOrganizer.Levels.IndexOf(currentShape);
			if (tabLevelsIndex + 1 < currentTabOrganizer.Levels.Count)
			{
				return currentTabOrganizer.Levels[tabLevelsIndex + 1];
			}
			else
			{
				return null;
			}
		}
	}

	public void UpdatePage(ShapePattern shapePattern)
	{
		// Always moves the owning organizer to the page of this level. A flat book also moves its
		// own page, for example index 13 at 12 per page gives page 1.
		GetShapeOrganizer(shapePattern).UpdatePage(shapePattern);

		if (_currentTab == -1)
		{
			Page = shapes.IndexOf(shapePattern)/LevelsPerPage;
		}
	}

	public int GetShapeNumber(ShapePattern shapePattern)
	{
		if (_currentTab == -1)
		{
			// Level numbers are 1-based positions, in the flat list or within the owning tab.
			return shapes.IndexOf(shapePattern) + 1;
		}
		else
		{
			return GetShapeOrganizer(shapePattern).Levels.IndexOf(shapePattern) + 1;
		}
	}

	public bool PreviousPage()
	{
		// PreviousPage and NextPage return whether the page moved, and never leave the range 0 to
		// MaxPage.
		var page = Page;
		if (page > 0)
		{
			Page = page - 1;
			return true;
		}
		return false;
	}

	public bool NextPage()
	{
		var page = Page;
		if (page < MaxPage)
		{
			Page = page + 1;
			return true;
		}
		return false;
	}

	protected ShapesOrganizer PrepareOrganizer(ShapesOrganizer.OrganizerType organizerType, Shape shape, Mode mode, string levels, string pieces)
	{
		// Organizers are cached in ShapesOrganizer's static table, so each type is parsed and
		// estimated only once. Otherwise the named files under Files/ are parsed, which requires
		// Counting to be set before EstimateMax runs.
		if (ShapesOrganizer.IsAvailable(organizerType))
		{
			return ShapesOrganizer.GetOrganizer(organizerType);
		}
		else
		{
			var levelList = LevelParser.ParseLevelsData(shape, mode, "Files/" + levels);
			var pieceList = PiecesParser.ParsePiecesData(shape, "Files/" + pieces);
			var organizer = new ShapesOrganizer(organizerType, shape, levelList, pieceList, LevelsPerPage);
			Counting.EstimateMax(organizer);
			return organizer;
		}
	}
}
