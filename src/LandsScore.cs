/*
 * Scores a Lands board by regions. Each 4-connected group of n cells with the same tile id in the
 * placement table earns TILE_VALUE·n(n+1)/2, so larger regions pay more per tile. CountPlaceScore
 * finds a placement's gain by scoring the board twice, once leaving out most of the new piece.
 * EstimateMax sets a target by assuming each tile type forms one region sized by its share of the
 * available tiles.
 */
using System.Collections.Generic;
using UnityEngine;

public class LandsScore : ScoreModule
{
    const float POINTS_MARGIN_RATIO = 0.01f;

    /// <summary>
    /// Example: AvailableTiles [one, one, two, two] with TileCount 100 gives each type 50 cells
    /// worth 10·50·51/2 = 12750, a total of 25500. The margin is (int)(0.01·2·100) = 2, so the
    /// result is 25498. Repeated ids are recounted, but the dictionary keeps one entry per id.
    /// </summary>
    public override int EstimateMax(ShapesOrganizer organizer, ShapePattern shapePattern)
    {
        Dictionary<string, int> tileCountDict = new Dictionary<string, int>();
        for (int t = 0; t < shapePattern.AvailableTiles.Length; t++) {

            int tiles = 0;
            for (int i = 0; i < shapePattern.AvailableTiles.Length; i++)
            {
                if (shapePattern.AvailableTiles[i].Equals(shapePattern.AvailableTiles[t]))
                    tiles++;
            }
            tileCountDict[shapePattern.AvailableTiles[t]] = tiles;
        }
        int pointsMax = 0;
        foreach (KeyValuePair<string, int> entry in tileCountDict)
        {
            float tileRatio = ((float) entry.Value ) / shapePattern.AvailableTiles.Length;
            int tilesCount = (int) (tileRatio * shapePattern.TileCount);
            pointsMax += GetAreaScore(tilesCount, LandTile.TILE_VALUE);
        }
        int margin = (int)(POINTS_MARGIN_RATIO * (tileCountDict.Count * shapePattern.TileCount));
        return pointsMax - margin;
    }

    public override int CountPlaceScore(InlayShape inlayShape, InlayPiece inlayPiece)
    {
        // The piece is already placed: the gain is the full score minus the score without the new
        // piece's cells (except its first).
        int scoreAfter = CountPlacementScore(inlayShape, null);
        int scoreBefore = CountPlacementScore(inlayShape, inlayPiece);
        return scoreAfter - scoreBefore;
    }

    private int CountPlacementScore(InlayShape inlayShape, InlayPiece excludePiece)
    {
        int score = 0;
        // Marks cells already counted or excluded. It serves both as the filter for start cells
        // and as the barrier for GetAreaList.
        bool[,] allArrivedTable = new bool[inlayShape.TilePlacementTable.GetLength(0), inlayShape.TilePlacementTable.GetLength(1)];
        if (excludePiece != null)
        {
            // skip first coord - that should be filled with the same tile type together with surrounding
            for (int i = 1; i < excludePiece.PlacementCoords.Count; i++)
            {
                // exclude new piece from score calculation
                allArrivedTable[excludePiece.PlacementCoords[i].py, excludePiece.PlacementCoords[i].px] = true;
            }
        }

        for (int posY = 0; posY < inlayShape.TilePlacementTable.GetLength(0); posY++)
        {
            for (int posX = 0; posX < inlayShape.TilePlacementTable.GetLength(1); posX++)
            {
                if (inlayShape.TilePlacementTable[posY, posX] != null && !allArrivedTable[posY, posX])
                {
                    var areaList = GetAreaList(posX, posY, inlayShape, allArrivedTable);
                    score += GetAreaScore(areaList.Count, LandTile.TILE_VALUE);

                    // Marking the region's cells ensures each cell is counted in one region only.
                    for (int j = 0; j < areaList.Count; j++)
                    {
                        allArrivedTable[areaList[j].py, areaList[j].px] = true;
                    }

                }
            }
        }
        return score;
    }

    /// <summary>
    /// Grows the region from (sx, sy) by sweeping the whole table until a sweep adds nothing. A
    /// cell joins when it has the same tile id, is not excluded and touches a region cell
    /// horizontally or vertically. Each sweep is a full pass over the table, so a region of n cells
    /// can take up to n sweeps.
    /// </summary>
    private List<InlayCoordPoint> GetAreaList(int sx, int sy, InlayShape inlayShape, bool[,] excludedList)
    {
        List<InlayCoordPoint> tileArea = new List<InlayCoordPoint>();
        bool[,] checkedArea = new bool[inlayShape.TilePlacementTable.GetLength(0), inlayShape.TilePlacementTable.GetLength(1)];

        string tileChk = inlayShape.TilePlacementTable[sy, sx];
        tileArea.Add(new InlayCoordPoint(sx, sy, tileChk));
        checkedArea[sy, sx] = true;

        bool changed = true;
        while (changed)
        {
            changed = false;
            for (int y = 0; y < inlayShape.TilePlacementTable.GetLength(0); y++)
            {
                for (int x = 0; x < inlayShape.TilePlacementTable.GetLength(1); x++)
                {
                    string tile = inlayShape.TilePlacementTable[y, x];
                    if (!checkedArea[y, x] && !excludedList[y, x] && tile != null && tile.Equals(tileChk) && IsAdjacent(x, y, checkedArea))
                    {
                        changed = true;
                        tileArea.Add(new InlayCoordPoint(x, y, tileChk));
                        checkedArea[y, x] = true;
                    }

                }
            }

        }

        return tileArea;
    }

    /// <summary>
    /// Four-neighbour test against the current region; each neighbour is bounds-checked at the
    /// table edges.
    /// </summary>
    private bool IsAdjacent(int px, int py, bool[,] area)
    {
        if (px > 0 && area[py, px - 1])
            return true;
        if (px < area.GetLength(1) - 1 && area[py, px + 1])
            return true;
        if (py > 0 && area[py - 1, px])
            return true;
        if (py < area.GetLength(0) - 1 && area[py + 1, px])
            return true;
        return false;
    }

    private int GetAreaScore(int n, int tilePoints)   // sum of an arithmetic series
    {
        // Example: n = 3 at 10 points gives 10·3·4/2 = 60.
        return tilePoints * n * (n + 1) / 2;
    }
}
