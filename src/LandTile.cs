/*
 * Holds the Lands tile constants: the per-tile point value used in scoring, and six string tile
 * ids collected in order in stringIdList.
 */
using System.Collections.Generic;
using UnityEngine;

public class LandTile
{
    public static int TILE_VALUE = 10;

    public static string one = "one";
    public static string two = "two";
    public static string three = "three";
    public static string four = "four";
    public static string five = "five";
    public static string six = "six";
    public static List<string> stringIdList = new List<string>() { one, two, three, four, five, six };
}
