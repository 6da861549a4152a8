/*
 * Holds the string identifier of each piece shape as a static field and gathers all 31 into
 * idList.
 */
using System.Collections.Generic;

using UnityEngine;

public class PieceId
{
   public static string one = "one";
   public static string two = "two";
   public static string three = "three";
   public static string threel = "threel";
   public static string threeo = "threeo";
   public static string threep = "threep";
   public static string four = "four";
   public static string fourl = "fourl";
   public static string fourr = "fourr";
   public static string fourpi = "fourpi";
   public static string fourp = "fourp";
   public static string fourz = "fourz";
   public static string fours = "fours";
   public static string fourt = "fourt";
   public static string fourc = "fourc";
   public static string fourx = "fourx";
   public static string five = "five";
   public static string fivel = "fivel";
   public static string fiver = "fiver";
   public static string fivec = "fivec";
   public static string fivex = "fivex";
   public static string fivem = "fivem";
   public static string fivev = "fivev";
   public static string six = "six";
   public static string sixa = "sixa";
   public static string sixb = "sixb";
   public static string sixc = "sixc";
   public static string sixx = "sixx";
   public static string seven = "seven";
   public static string sevena = "sevena";
   public static string eight = "eight";

   /// <summary>
   /// Static initializers run in text order, so the fields above are set before this list copies
   /// their values. Its order differs from the declarations (fourp after fourt, fiver after fivec),
   /// and reassigning a field later would not change the list.
   /// </summary>
   public static List<string> idList = new List<string>(new string[]
   { one, two, three, threel, threeo, threep, four, fourl,
      fourr,
         fourpi,
         fourz,
         fours,
         fourt,fourp,
      fourc,fourx,five,fivel,fivec,fiver,fivex,fivem,fivev,six,sixa,sixb,sixc,sixx,seven,sevena,eight});
}
