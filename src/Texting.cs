/*
 * Static text shown on screen: loading and exit prompts, tutorial hints for the lands and shapes
 * games, pause and completion labels, and book names.
 */
using UnityEngine;

public class Texting
{
    /// <summary>
    /// SCALE, like the strings below, is a public static field, not a constant, so an assignment
    /// anywhere changes it for every reader.
    /// </summary>
    public static Vector3 SCALE = Vector3.one;

    //INFO PAGES
    public static string LOADING = "Loading...";
    public static string EXIT_CONFIRM = "Press 'back' to exit";

    //LANDS TUTORIAL
    public static string TUTORIAL_ROTATE = "Tap the wheel\nto rotate domino";
    /// <summary>
    /// Hints with \n carry their own line breaks, e.g. this one splits into "Connect to matching
    /// landscape" and "press and hold for better positioning".
    /// </summary>
    public static string TUTORIAL_MATCH = "Connect to matching landscape\npress and hold for better positioning";
    public static string TUTORIAL_GROUP_SCORE = "Group tiles of the same type\nto get higher score";
    public static string TUTORIAL_TOWER = "Any tile can be connected to the tower";
    public static string TUTORIAL_HOUSES = "Houses multiplies area score";
    public static string TUTORIAL_ENDLESS = "Connect four";

    public static string TUTORIAL_CHOOSE = "Choose domino wisely";
    public static string TUTORIAL_VEGETABLE = "Vegetables gives more points";
    public static string TUTORIAL_TENT = "Somebody's been sleeping in your Kingdom!";
    public static string TUTORIAL_THREE = "More dominos to choose from!";
    public static string TUTORIAL_MOUNTAIN = "Rocks are the most valuable";

    public static string PAUSE_TITLE = "Paused";
    public static string COMPLETE_NEW_HIGHSCORE = "New Highscore!";
    /// <summary>
    /// These two end in ": " so a value can follow directly, e.g. "Best: " plus 120 reads "Best:
    /// 120".
    /// </summary>
    public static string COMPLETE_MIN = "Min: ", COMPLETE_BEST = "Best: ";

    public static string BONUS_POINTS = "BONUS!";
    public static string NEXT = "Next";
    public static string TILES = "Tiles left";

    public static string ALL_LEVELS_COMPLETE = "All levels completed!";

    //SHAPES TUTORIAL
    public static string INFO_FILL = "Fill the shape\nwith pieces";
    public static string INFO_ROTATE = "Tap to rotate";
    public static string INFO_ENIGMA = "Pieces can be\nrearranged";
    public static string INFO_FURNACE = "Furnace";
    public static string INFO_HAMMER = "Hammer";
    public static string INFO_CHEST = "Chest";
    public static string INFO_POTION = "Potion";

    public static string BOOK_TRADITIONAL = "Traditional", BOOK_CHARM = "Charm", BOOK_KINGDOM = "Kingdom", BOOK_ENIGMA = "Enigma";
    public static string LEVEL = "Level";
}
