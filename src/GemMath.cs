/*
 * Static vector helpers used by the gem geometry: rotation about the z axis, tolerance-based point
 * lookup for welding, bounding-box centering, averaging, an even-odd point-in-polygon test and a
 * text dump of int tables. The methods share no state. RotateByAngle changes its array in place,
 * while CreateRotationList builds a new list and leaves its input as it was.
 */
using System.Collections.Generic;
using UnityEngine;

public class GemMath {
    static public List<Vector3> CreateRotationList(List<Vector3> vectors, float angle) {
        List<Vector3> rotatedVectors = new List<Vector3>();
        for (int i = 0; i < vectors.Count; i++) {
            rotatedVectors.Add(Quaternion.Euler(0, 0, angle) * vectors[i]);
        }
        return rotatedVectors;
    }

    /// <summary>
    /// Returns the same array it was given; an angle of 0 skips the rotation.
    /// </summary>
    static public Vector3[] RotateByAngle(Vector3[] vectors, float angle)
    {
        if (angle != 0) { 
            for (int i = 0; i < vectors.Length; i++) {
                    vectors[i] = Quaternion.Euler(0, 0, angle) * vectors[i];
            }
        }
        return vectors;
    }

    /// <summary>
    /// Linear search that returns the first index within 0.0001 distance, or −1. When several
    /// points are that close, the earliest one wins.
    /// </summary>
    static public int GetWeldable(List<Vector3> list, Vector3 point) {
        float eps = 0.0001f;
        for (int i = 0; i < list.Count; i++)
        {
            if ((point - list[i]).magnitude < eps)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the negated center of the x-y bounding box with z = 0, which is the shift that
    /// centers the points on the origin. Example: x in [1, 3] and y in [0, 2] gives (−2, −1, 0). An
    /// empty list returns zero, because float.MinValue is −float.MaxValue.
    /// </summary>
    static public Vector3 GetBorderOffset(List<Vector3> list)
    {
        Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
        Vector2 max = new Vector2(float.MinValue, float.MinValue);

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].x < min.x)
                min.x = list[i].x;
            if (list[i].x > max.x)
                max.x = list[i].x;

            if (list[i].y < min.y)
                min.y = list[i].y;
            if (list[i].y > max.y)
                max.y = list[i].y;
        }
       
        Vector2 offset = 0.5f * (max + min);
        return -offset;
    }

    static public Vector3 GetMassCenter(List<Vector3> list)
    {
        Vector3 sum = Vector3.zero;

        for (int i = 0; i < list.Count; i++)
        {
            sum += list[i];
        }
        // An empty list divides zero by zero, giving NaN components.
        return sum / list.Count;
    }

    /// <summary>
    /// Even-odd ray test. Each edge (j, i) that straddles point.y under a half-open rule and
    /// crosses left of the point flips the result. Starting j at the last vertex closes the
    /// polygon.
    /// </summary>
    static public bool CollisionCheck(List<Vector3> vertex, Vector3 point)
    {
        var j = vertex.Count - 1;
        var oddNodes = false;

        for (int i = 0; i < vertex.Count; i++)
        {

            if (vertex[i].y < point.y && vertex[j].y >= point.y
            || vertex[j].y < point.y && vertex[i].y >= point.y)
            {
                if (vertex[i].x <= point.x
                    || vertex[j].x <= point.x)
                {
                    if (vertex[i].x
                      + (point.y - vertex[i].y) / (vertex[j].y - vertex[i].y)
                      * (vertex[j].x - vertex[i].x)
                      < point.x)
                    {
                        oddNodes = !oddNodes;
                    }
                }
            }
            j = i;
        }
        return oddNodes;
    }

    static public string StringTable(int[,] tab, string name)
    {
        string txt = "Table: " + name + '\n';
        // Rows are printed from the highest index down, so row 0 appears last.
        for(int y = tab.GetLength(0) - 1; y >= 0; y--)
        {
            for(int x = 0; x < tab.GetLength(1); x++)
            {
                txt += tab[y,x] + " ";  
            }
            txt += '\n';
        }
        return txt;
    }

}
