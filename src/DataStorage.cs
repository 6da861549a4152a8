/*
 * Saves game progress in Unity PlayerPrefs. Each key is a prefix followed by a level's NameKey, a
 * mode, a shape, a tool or an organizer type. It stores best scores and stars, golden flags, tool
 * and piece counts, saved tabs and pages, and completion percentages. UpdateOrganizerStats has to
 * run before UpdateBookStats, because the book figure averages the stored organizer figures.
 * Missing keys read as 0, which the callers treat as no score, no tools or the first page.
 */
using UnityEngine;

public class DataStorage
{
    public const string KEY_TOOL = "key_tool";
    public const string KEY_TOOL_COUNTER = "key_tool_counter_";
    public const string KEY_CHEST_PIECES = "key_chest_count_";
    private const string KEY_BEST_SCORE = "key_score_";
    private const string KEY_BEST_STARS = "key_stars_";
    
    private const string KEY_LEVEL_GOLDEN = "key_golden_";
    private const string KEY_ORGANIZER_COMPLETE_ = "key_organizer_complete_";
    private const string KEY_BOOK_COMPLETE_ = "key_book_complete_";
    private const string KEY_BOOK_ID = "key_book_id";
    private const string KEY_BOOK_TAB = "key_book_tab";
    private const string KEY_BOOK_PAGE = "key_book_page";
    private const string KEY_ORGANIZER_PAGE = "key_organizer_page";
    private const string KEY_INIT_PIECES = "key_init";
    private const string KEY_INFO_ = "key_info_";

    public const string KEY_ONE_GENERATOR = "key_one";

    public static int BookId
    {
        get { return PlayerPrefs.GetInt(KEY_BOOK_ID); }
        set { PlayerPrefs.SetInt(KEY_BOOK_ID, value); }
    }

    public static void InitData()
    {
        // On first run, grants three of each tool and three classic pieces. The flag keeps later
        // launches from granting them again.
        if (PlayerPrefs.GetInt(KEY_INIT_PIECES) != 1)
        {
            SetTool(Tool.PickAxe, 3);
            SetTool(Tool.FillPotion, 3);
            SetModeStorage(Mode.CLASSIC, 3);
            PlayerPrefs.SetInt(KEY_INIT_PIECES, 1);
        }

        // A second one-time step folds the per-shape chest counts into the classic mode pool.
        // Shapes and modes share the KEY_CHEST_PIECES prefix and are told apart only by the enum
        // name appended to it.
        if (PlayerPrefs.GetInt(KEY_INIT_PIECES + "_1") != 1)
        {
            var count = GetChestPieces(Shape.TRI);
            count += GetChestPieces(Shape.SQR);
            count += GetChestPieces(Shape.HEX);
            count += GetModeStorage(Mode.CLASSIC);
            SetModeStorage(Mode.CLASSIC, count);
            PlayerPrefs.SetInt(KEY_INIT_PIECES + "_1", 1);
        }
    }

    public static bool UpdateLevelScore(ShapePattern shapesLevel, int currentPoints)
    {
        // Stores the score only when it beats the saved best, and returns whether it did.
        // UpdateLevelStars follows the same rule.
        var best = GetLevelScore(shapesLevel);
        if (currentPoints > best)
        {
            PlayerPrefs.SetInt(KEY_BEST_SCORE + shapesLevel.NameKey, currentPoints);
            return true;
        }
        return false;
    }
    
    public static int GetLevelScore(ShapePattern level)
    {
        return PlayerPrefs.GetInt(KEY_BEST_SCORE + level.NameKey);
    }

    public static bool UpdateLevelStars(ShapePattern shapesLevel, int stars)
    {
        var best = GetLevelStars(shapesLevel);
        if (stars > best)
        {
            PlayerPrefs.SetInt(KEY_BEST_STARS + shapesLevel.NameKey, stars);
            return true;
        }
        return false;
    }

    public static int GetLevelStars(ShapePattern level)
    {
        return PlayerPrefs.GetInt(KEY_BEST_STARS + level.NameKey);
    }

    public static void SetLevelGolden(ShapePattern level)
    {
        PlayerPrefs.SetInt(KEY_LEVEL_GOLDEN + level.NameKey, 1);
    }

    public static bool IsLevelGolden(ShapePattern level)
    {
        return PlayerPrefs.GetInt(KEY_LEVEL_GOLDEN + level.NameKey) == 1;
    }

    public static bool GetChestBonus(Tool tool)
    {
        bool bonus = false;
        // Counts chests per tool. When the count reaches PuzzleInlay.BONUS_TOOL_FREQ, the tool
        // gains one and the count restarts at 0, so with a frequency of 5 every fifth call returns
        // true.
        var counter = PlayerPrefs.GetInt(KEY_TOOL_COUNTER + tool);
        ++counter;
        if (counter >= PuzzleInlay.BONUS_TOOL_FREQ)
        {
            bonus = true;
            counter = 0;
            var toolCount = GetTool(tool);
            ++toolCount;
            SetTool(tool, toolCount);
        }
        PlayerPrefs.SetInt(KEY_TOOL_COUNTER + tool, counter);
        return bonus;
    }

    public static int GetChestPieces(Shape shape)
    {
        return PlayerPrefs.GetInt(KEY_CHEST_PIECES + shape);
    }

    public static void SetModeStorage(Mode bookType, int pieces)
    {
       PlayerPrefs.SetInt(KEY_CHEST_PIECES + bookType, pieces);
    }

    public static int GetModeStorage(Mode bookType)
    {
        return PlayerPrefs.GetInt(KEY_CHEST_PIECES + bookType);
    }

    public static void SetTool(Tool tool, int toolCount)
    {
        // The pickaxe uses the bare key while every other tool appends its name, so this branch
        // must match the one in GetTool.
        if (tool == Tool.PickAxe)
        {
            PlayerPrefs.SetInt(KEY_TOOL, toolCount);    
        } 
        else 
        {
            PlayerPrefs.SetInt(KEY_TOOL + tool, toolCount);    
        }
    }

    public static int GetTool(Tool tool)
    {
        if (tool == Tool.PickAxe)
        {
            return PlayerPrefs.GetInt(KEY_TOOL);    
        } 
        return PlayerPrefs.GetInt(KEY_TOOL + tool);
    }

    public static bool UpdateInfoShow(Mode bookType)
    {
        // Returns true only the first time for a mode, because every call marks the mode as shown.
        var show = PlayerPrefs.GetInt(KEY_INFO_ + bookType);
        PlayerPrefs.SetInt(KEY_INFO_ + bookType, 1);
        return show == 0;
    }

    public static void UpdateOrganizerStats(ShapesOrganizer organizer)
    {
        int gauge = 0;
        for (int i = 0; i < organizer.Levels.Count; i++)
        {
            gauge += GetLevelStars(organizer.Levels[i]);
        }
        // Computes the percentage of the maximum stars, counting three per level. Ten levels with
        // 18 stars give 100*18/30 = 60, and integer division rounds down.
        gauge = 100*gauge/(3*organizer.Levels.Count);
        PlayerPrefs.SetInt(KEY_ORGANIZER_COMPLETE_ + organizer.organizerType, gauge);
    }

    public static int GetOrganizerStats(ShapesOrganizer organizer)
    {
        return PlayerPrefs.GetInt(KEY_ORGANIZER_COMPLETE_ + organizer.organizerType);
    }

    public static void UpdateBookStats(Book book)
    {
        int gauge = 0;
        for (int i = 0; i < book.TabOrganizers.Count; i++)
        {
            gauge += GetOrganizerStats(book.TabOrganizers[i]);
        }
        // The book figure is the integer mean of the saved organizer percentages; for example 60,
        // 45 and 90 give 65.
        gauge /= book.TabOrganizers.Count;
        PlayerPrefs.SetInt(KEY_BOOK_COMPLETE_ + book.Mode, gauge);
    }

    public static int GetBookStats(Book book)
    {
        return PlayerPrefs.GetInt(KEY_BOOK_COMPLETE_ + book.Mode);
    }

    public static void UpdateBookTab(Mode bookType, int tab)
    {
        PlayerPrefs.SetInt(KEY_BOOK_TAB + bookType, tab);
    }

    /// <summary>
    /// Tab and page are saved per mode, while organizer pages are saved per organizer type.
    /// </summary>
    public static int GetBookTab(Book book)
    {
        return PlayerPrefs.GetInt(KEY_BOOK_TAB + book.Mode);
    }

    public static void UpdateBookPage(Book book, int page)
    {
        PlayerPrefs.SetInt(KEY_BOOK_PAGE + book.Mode, page);
    }

    public static int GetBookPage(Book book)
    {
        return PlayerPrefs.GetInt(KEY_BOOK_PAGE + book.Mode);
    }

    public static void UpdateOrganizerPage(ShapesOrganizer organizer, int page)
    {
        PlayerPrefs.SetInt(KEY_ORGANIZER_PAGE + organizer.organizerType, page);
    }

    public static int GetOrganizerPage(ShapesOrganizer organizer)
    {
        return PlayerPrefs.GetInt(KEY_ORGANIZER_PAGE + organizer.organizerType);
    }

    public static bool CheckOneGenerator()
    {
        var giveOne = false;
        // Uses the same counting scheme as GetChestBonus under its own key, returning true on
        // every PuzzleInlay.ONE_FREQUENCY-th call.
        var count = PlayerPrefs.GetInt(KEY_ONE_GENERATOR);
        ++count;
        if (count >= PuzzleInlay.ONE_FREQUENCY)
        {
            count = 0;
            giveOne = true;
        }
        PlayerPrefs.SetInt(KEY_ONE_GENERATOR, count);
        return giveOne;
    }

    public static void UnlockAll()
    {
        // Writes a score of 100 and 2 stars for every level in the current book, so IsLocked sees
        // a nonzero score everywhere. Book.currentBook and its organizers must be set first.
        for (int i = 0; i < Book.currentBook.TabOrganizers.Count; i++)
        {
            for (int j = 0; j < Book.currentBook.TabOrganizers[i].Levels.Count; j++)
            {
                PlayerPrefs.SetInt(KEY_BEST_SCORE + Book.currentBook.TabOrganizers[i].Levels[j].NameKey, 100);
                PlayerPrefs.SetInt(KEY_BEST_STARS + Book.currentBook.TabOrganizers[i].Levels[j].NameKey, 2);
            }
        }
    }
}
