using UnityEngine;

public class InlayCoordPoint
{
    public int px;
    public int py;
    public string tile;

    public InlayCoordPoint(int x, int y, string tile)
    {
        this.px = x;
        this.py = y;
        this.tile = tile;
    }

    public InlayCoordPoint(int x, int y)
    {
        this.px = x;
        this.py = y;
    }

    /// <summary>  
    /// Method to determine if the cell point is next to the other cell point
    /// </summary>  
    /// <param name="cPoint">Checked cell point</param>
    /// <returns>Return true if cell points are adjacent</returns>
    public bool IsEdgeAdjacent(InlayCoordPoint cPoint)
    {
        // Only the four edge neighbours count. Diagonals give 2.
        return Mathf.Abs(px - cPoint.px) + Mathf.Abs(py - cPoint.py) == 1;
    }

    /// <summary>
    /// Equality and the hash use only px and py. Points with different tiles are equal as keys.
    /// </summary>
    public override bool Equals(object obj)
    {
        InlayCoordPoint point = obj as InlayCoordPoint;
        return point != null &&
               px == point.px &&
               py == point.py;
    }

    public override int GetHashCode()
    {
        return px * 31 + py;
    }

    public override string ToString()
    {
        return "CoordPoint(" + px + "," + py + ")";
    }
}
