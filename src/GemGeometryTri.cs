/*
 * Builds triangle-grid geometry. Cells are equilateral triangles of side tri_a, set in rows h
 * apart and columns half a side apart, and a cell code of 1 or 2 picks an upright or a 180°-turned
 * triangle. Shape tables (int[row, column], 0 for empty) become back and front vertex lists: a
 * base triangle is rotated, then moved to its cell center through SetMatrixPos and
 * GetCenterPosition. PrepareMesh welds those per-triangle lists into one outline, averaging
 * coincident front corners and moving the top vertices with them. The other methods recode tables
 * as a checkerboard or an origin-based rotated layout, and give per-corner back UVs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GemGeometryTri : GemGeometry
{

    /// <summary>
    /// Side length of one triangle. h is computed once from it at type initialization, about 0.866
    /// for side 1, so changing tri_a later does not update h.
    /// </summary>
    public static float tri_a = 1;
    public static float h = tri_a * Mathf.Sqrt(3) / 2;
    /// <summary>
    /// Distance from a triangle's centroid to its base, h/3, about 0.289. GetCenterPosition lifts
    /// every cell whose code is not 1 by this amount, so upright and turned triangles in one row
    /// share the same vertical span.
    /// </summary>
    public float rotatedYOffset = h / 3;

    public GemGeometryTri()
    {
        maxRotations = 6;
        placePointOffsets.Add(Vector3.zero);

        // Gives seven offsets in all: the center, then six points at radius 0.5, 60° apart and
        // starting straight up. Integer arithmetic yields angles of 0, 60, … 300. The i < 10 bound
        // never limits here, since maxRotations + 1 is 7.
        for (int i = 1; i < 10 && i < maxRotations + 1; i++)
        {
            placePointOffsets.Add(Quaternion.Euler(0, 0, (i - 1) * 360 / 6) * new Vector3(0,0.5f,0));
        }
    }

    /// <summary>
    /// Cell (x, y) sits x half-sides right and y heights up. Example: x=3, y=2, r=2 gives (1.5,
    /// 1.732 + 0.289 ≈ 2.021, 0); with r=1 the y would be 1.732.
    /// </summary>
    public override Vector3 GetCenterPosition(int x, int y, int r)
    {
        return new Vector3(x * tri_a / 2, y * h + (r != 1 ? rotatedYOffset : 0)  , 0);
    }

    /// <summary>
    /// Base upright triangle centered on its centroid, listed bottom-left, apex, bottom-right,
    /// which is clockwise. A new array is built on each call, which matters because RotateByAngle
    /// and SetMatrixPos change arrays in place.
    /// </summary>
    public override Vector3[] GetBackVert()
    {
        return new Vector3[] {
            new Vector3(-0.5f * tri_a, -h / 3, 0),
            new Vector3(0,  h * 2/3, 0),
            new Vector3(0.5f * tri_a, -h / 3, 0),
        };
    }

    public override Vector3[] GetBackPoly()
    {
        return GetBackVert();
    }

    /// <summary>
    /// The front face is the back triangle pulled toward its centroid: v + (2h/3)(0 − v) = v·(1 −
    /// 2h/3), a factor of about 0.423, so the apex (0, 0.577) becomes about (0, 0.244).
    /// </summary>
    public override Vector3[] GetFrontVert()
    {
        return new Vector3[] {
            new Vector3(-0.5f * tri_a, -h / 3, 0) + h * 2/3 * (Vector3.zero - new Vector3(-0.5f * tri_a, -h / 3, 0)),
            new Vector3(0,  h * 2/3, 0) + h * 2/3 * (Vector3.zero - new Vector3(0,  h * 2/3, 0)),
            new Vector3(0.5f * tri_a, -h / 3, 0) + h * 2/3 * (Vector3.zero - new Vector3(0.5f * tri_a, -h / 3, 0)),
        };
    }

    public override Vector3[] GetFrontPoly()
    {
        return GetFrontVert();
    }

    /// <summary>
    /// Scans columns outer and rows inner, so vertices come out column by column, three per nonzero
    /// cell. The cell code sets both the turn, (code − 1)·180°, and the vertical offset used in
    /// GetCenterPosition.
    /// </summary>
    public override List<Vector3> GetBackVert(int[,] table)
    {
        List<Vector3> vectors = new List<Vector3>();
        int width = table.GetLength(1);
        int height = table.GetLength(0);

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                if (table[y, x] != 0)
                {

                    int iRotation = table[y, x] - 1;
                    // Example: code 2 at (x=1, y=0) turns the base to (0.5, 0.289), (0, −0.577),
                    // (−0.5, 0.289), then adds center (0.5, 0.289), giving (1, 0.577), (0.5,
                    // −0.289), (0, 0.577). That spans y −0.289 to 0.577, the same as an upright
                    // cell in row 0.
                    Vector3[] backVerts = GemMath.RotateByAngle(GetBackVert(), iRotation * 180);
                    Vector3[] vertsMatrix = SetMatrixPos(backVerts, x, y, table[y, x]);
                    vectors.AddRange(vertsMatrix);

                }
            }

        }
        return vectors;
    }

    public override List<Vector3> GetBackPoly(int[,] table)
    {
        return GetBackVert(table);
    }

    /// <summary>
    /// Same walk and placement as the table overload of GetBackVert, but using the shrunken front
    /// triangle, so index i here matches index i of the back list. PrepareMesh relies on this
    /// pairing.
    /// </summary>
    public override List<Vector3> GetFrontVert(int[,] table)
    {
        List<Vector3> vectors = new List<Vector3>();
        int width = table.GetLength(1);
        int height = table.GetLength(0);

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                if (table[y, x] != 0)
                {

                    int iRotation = table[y, x] - 1;
                    Vector3[] frontVerts = GemMath.RotateByAngle(GetFrontVert(), iRotation * 180);
                    Vector3[] vertsMatrix = SetMatrixPos(frontVerts, x, y, table[y, x]);
                    vectors.AddRange(vertsMatrix);
                }
            }

        }
        return vectors;
    }

    public override List<Vector3> GetFrontPoly(int[,] table)
    {
        return GetFrontVert(table);
    }

    /// <summary>
    /// Adds the cell center to each vertex in place and returns the same array.
    /// </summary>
    public override Vector3[] SetMatrixPos(Vector3[] vectors,int x, int y, int r)
    {
        for(int i = 0; i < vectors.Length; i++)
        {
            vectors[i] += GetCenterPosition(x,y,r);
        }
        return vectors;
    }

    /// <summary>
    /// Looks only at the first nonzero cell in row-major order. It returns a lift of h/3 when that
    /// cell's code differs from GetRotationId(x, y, 1), that is, code 2 on equal parity or code 1
    /// on unequal parity. An empty table returns zero.
    /// </summary>
    public override Vector3 GetFirstCellCenterOffset(int[,] table)
    {
        for (int y = 0; y < table.GetLength(0); y++)
        {
            for (int x = 0; x < table.GetLength(1); x++)
            {
                if (table[y , x ] != 0)
                {
                    if (table[y, x] == 2 && x % 2 == y % 2 || table[y, x] == 1 && x % 2 != y % 2)
                        return new Vector3(0, rotatedYOffset, 0);
                    else
                        return Vector3.zero;
                }
            }
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Takes as origin the first code-1 cell, scanning columns outer and rows inner, or (0, 0) if
    /// there is none. Each nonzero cell goes into a 20×20 grid centered at (10, 10), at row 10 −
    /// line and column 10 + side + line, where line and side come from the helpers below. Codes 1
    /// and 2 are swapped on the way and the tile grid is moved in step. Both grids are then trimmed
    /// and returned as [shape, tiles].
    /// </summary>
    public override int[][,] GetRotationTab(int[,] sourceTab, int[,] sourceTiles)
    {
        int ox = 0, oy = 0;
        bool setOrigin = true;
        
        for(int x = 0; x < sourceTab.GetLength(1) && setOrigin; x++)
        {
            for (int y = 0; y < sourceTab.GetLength(0) && setOrigin; y++)
            {
                if(sourceTab[y, x] == 1)
                {
                    ox = x;oy = y;
                    setOrigin = false;
                }
            }
        }

        int matrixSize = 20;
        int wPart = matrixSize / 2;
        int hPart = matrixSize / 2;
        int[,] rotatedTable = new int[matrixSize, matrixSize];
        int[,] rotatedTiles = new int[matrixSize, matrixSize];
        for (int x = 0; x < sourceTab.GetLength(1); x++)
        {
            for (int y = 0; y < sourceTab.GetLength(0); y++)
            {

                if (sourceTab[y, x] != 0)
                {
                    int lineWidth = GetTriRotationLine(x, y, ox , oy);
                    int side = GetTriLineOff(x, y,ox,oy);
                    int offsetTriWidth = wPart + side + lineWidth;
                    int offsetTriHigh = hPart - lineWidth;
                    rotatedTable[offsetTriHigh, offsetTriWidth] = GetTriRotatedIdx(sourceTab[y, x]);
                    rotatedTiles[offsetTriHigh, offsetTriWidth] = sourceTiles[y, x];
                }
            }
        }
            

        int[][,] output = new int[2][,];
        output[0] = TrimTable(rotatedTable);
        output[1] = TrimTable(rotatedTiles);
        return output;
    }

    /// <summary>
    /// p2 = (x − ox) − (y − oy), and the result is floor(p2 / 2). C# division truncates toward
    /// zero, so negatives use (p2 − 1) / 2: p2 = −1 gives −1 and p2 = −3 gives −2.
    /// </summary>
    public int GetTriRotationLine(int x, int y, int ox, int oy)
    {
        int p2 = x - (ox + (y - oy));
        return p2 < 0 ? (p2 - 1) / 2 : p2 / 2;
    }

    public int GetTriLineOff(int x, int y, int ox, int oy)
    {
        // Lowering ox by 100 raises p2 by 100, so % 2 yields 0 or 1 rather than −1 for small
        // negative offsets, since the C# remainder keeps the dividend's sign. The result is that
        // parity plus twice the row offset from the origin.
        ox -= 100;
        int p2 = x - (ox + (y - oy));
        int line = p2 % 2;
        line += 2 * (y - oy);
   
        return line;
    }

    /// <summary>
    /// Swaps codes 1 and 2. Any other value maps to 0, which leaves that cell empty in the rotated
    /// table.
    /// </summary>
    public int GetTriRotatedIdx(int idx)
    {
        if (idx == 1)
            return 2;
        else if (idx == 2)
            return 1;
        else
            return 0;

    }
    

    /// <summary>
    /// Expects front and back to hold three vertices per triangle in matching order, as the table
    /// overloads produce, and top to be at least as long as front. All three lists are rewritten:
    /// back becomes the outline of the merged shape, and front gets one averaged vertex per outline
    /// point. top keeps its length, but each entry moves to the average of the front vertices
    /// welded with its partner.
    /// </summary>
    public override void PrepareMesh(List<Vector3> top, List<Vector3> front, List<Vector3> back)
    {
        List<VectorWeld> frontWelds = new List<VectorWeld>();
        List<VectorObj> topObjs = new List<VectorObj>();
        // Each front vertex gets a weld whose company holds the matching top vertex, so any later
        // weld moves that top vertex as well.
        for (int i = 0; i < front.Count; i ++) {
            topObjs.Add(new VectorObj(top[i]));

            VectorWeld frontWeld = new VectorWeld(front[i]);
            frontWeld.company.Add(topObjs[i]);
            frontWelds.Add(frontWeld);
        }

        List<VectorWeld> newBack = new List<VectorWeld>();
        List<Vector3> newBackVectors = new List<Vector3>();

        // Seeds the outline with the first triangle's three back corners and their front welds.
        // newBack and newBackVectors stay index-aligned from here on.
        for (int i = 0; i < 3; i++)
        {
            newBack.Add(frontWelds[0]);
            frontWelds.RemoveAt(0);
            newBackVectors.Add(back[0]);
            back.RemoveAt(0);
        }

        while (back.Count > 0)
        {
            
            // After any merge sharedCount is 2 or 3, which ends this pass. The scan then restarts
            // from the first remaining triangle, because removals shifted the indices.
            for (int sharedCount = 0, i = 0; i < back.Count && sharedCount < 2; i += 3)
            {
                sharedCount = 0;
                for (int k = i; k < i + 3; k++)
                {

                    // Counts this triangle's corners that already lie on the outline, within
                    // GetWeldable's 0.0001 tolerance.
                    int check = GemMath.GetWeldable(newBackVectors, back[k]);
                    if (check >= 0)
                    {
                        sharedCount++;
                    }
                }
                if (sharedCount == 2)
                {
                    List<Vector3> triVectors = new List<Vector3>();
                    
                    List<VectorWeld> triWelds = new List<VectorWeld>();
                    for (int k = 0; k < 3; k++)
                    {
                        // Removing at i three times takes the triangle's three consecutive
                        // entries, because each removal shifts the next one into index i. Front
                        // welds are removed in step to keep the pairing.
                        triVectors.Add(back[i]);
                        back.RemoveAt(i);
                        triWelds.Add(frontWelds[i]);
                        frontWelds.RemoveAt(i);
                    }
                    bool found = false;
                    // Walks the outline circularly. k never reaches Count*2, so the loop ends only
                    // through its break. found becomes true once an outline point off the triangle
                    // has been passed, so welding starts at the first shared point that follows a
                    // non-shared one.
                    for (int k = 0; k < newBackVectors.Count * 2; k = (k + 1) % newBackVectors.Count)
                    {
                        int check = GemMath.GetWeldable(triVectors, newBackVectors[k]);
                        if (check < 0)
                        {
                            found = true;
                        }
                        if (check >= 0)
                        {
                            if (found)
                            {
                                newBack[k].WeldVectorWeld(triWelds[check]);

                                int w = 0;

                                // Visits the triangle's remaining corners in cyclic order after
                                // check. Corners not yet on the outline are inserted right after
                                // k, with w keeping them in order. The first corner already on the
                                // outline is welded to it and ends the walk.
                                for(int p = check + 1; p < check + triVectors.Count; p++)
                                {
                                    Vector3 pos = triVectors[p % triVectors.Count];
                                    int outlineIndex = GemMath.GetWeldable(newBackVectors, pos);
                                    if(outlineIndex < 0)
                                    {
                                        newBackVectors.Insert(k + 1 + w, pos);
                                        newBack.Insert(k + 1 + w, triWelds[p % triVectors.Count]);
                                        w++;
                                    }
                                    else
                                    {
                                        newBack[outlineIndex].WeldVectorWeld(triWelds[p % triVectors.Count]);
                                        break;
                                    }

                                }
                                
                                break;
                            }
                        }
                    }


                }
                else if (sharedCount == 3)
                {

                    // All three corners are already on the outline. Each corner is welded to its
                    // matching outline point, then the outline entry right after position k is
                    // removed from both outline lists.
                    List<Vector3> triVectors = new List<Vector3>();
                    
                    List<VectorWeld> triWelds = new List<VectorWeld>();
                    for (int k = 0; k < 3; k++)
                    {
                        triVectors.Add(back[i]);
                        back.RemoveAt(i);
                        triWelds.Add(frontWelds[i]);
                        frontWelds.RemoveAt(i);
                    }
                    
                    bool found = false;

                    for (int k = 0; k < newBackVectors.Count * 2; k = (k + 1) % newBackVectors.Count)
                    {
                        int check = GemMath.GetWeldable(triVectors, newBackVectors[k]);
                        if (check < 0)
                        {
                            found = true;
                        }
                        if (check >= 0)
                        {
                            if (found)
                            {
                                newBack[k].WeldVectorWeld(triWelds[check]);

                                int w;

                                w = GemMath.GetWeldable(newBackVectors, triVectors[(check + 1) % triVectors.Count]);
                                newBack[w].WeldVectorWeld(triWelds[(check + 1) % triVectors.Count]);

                                w = GemMath.GetWeldable(newBackVectors, triVectors[(check + 2) % triVectors.Count]);
                                newBack[w].WeldVectorWeld(triWelds[(check + 2) % triVectors.Count]);

                                w = (k + 1) % newBack.Count;
                                newBack.RemoveAt(w);
                                newBackVectors.RemoveAt(w);
                                break;
                            }
                        }
                    }




                }

            }


        }


        // Writes the results back into the caller's lists: front from the outline welds' averages,
        // top from the shared objects, and back from the outline positions.
        front.Clear();
        for (int i = 0; i < newBack.Count; i++)
        {
            front.Add(newBack[i].GetAverage());
        }

        for(int i = 0; i < top.Count; i++)
        {
            top[i] = topObjs[i].vector;
        }
        back.Clear();
        back.AddRange(newBackVectors);

    }

    /// <summary>
    /// Recodes every nonzero cell as a checkerboard. The first nonzero cell met, scanning rows from
    /// the highest index down and columns left to right, takes startRotation, or its own code when
    /// startRotation ≤ 0. Any other cell keeps that code when its column and row parities both
    /// match or both differ from the first cell's; otherwise it gets the swapped code. Example:
    /// first cell at (x=0, y=3) with code 1 makes (1,3) a 2 and (1,2) a 1. Zeros stay 0.
    /// </summary>
    public override int[,] ConvertRotationTable(int[,] table, int startRotation)
    {

        int width = table.GetLength(1);
        int height = table.GetLength(0);

        int[,] output = new int[height,width];
        int mod = 0;

        bool initParity = false;
        bool initRowIsEven = false;

        for (int y = height - 1; y >= 0; y--)
        {
            
            for (int x = 0; x < width; x++)
            {
                if (mod == 0 && table[y, x] != 0)
                {
                    if (startRotation > 0)
                        mod = startRotation;
                    else
                        mod = table[y, x];
                    output[y, x] = mod;

                    initParity = x % 2 == 0;
                    initRowIsEven = y % 2 == 0;
                }
                else if(table[y, x] != 0)
                {
                    bool newParity = x % 2 == 0;
                    bool newRowIsEven = y % 2 == 0;
                    if(newParity == initParity)
                        output[y, x] = newRowIsEven != initRowIsEven ? ( mod == 1 ? 2 : 1) : mod;
                    else 
                        output[y, x] = newRowIsEven != initRowIsEven ? mod : (mod == 1 ? 2 : 1);
                }
            }
        }

        return output;
    }

    /// <summary>
    /// Gives the code for cell (x, y) on the same checkerboard: mod where x and y share parity,
    /// otherwise the swapped code. On the swap, any mod other than 1 yields 1.
    /// </summary>
    public override int GetRotationId(int x, int y, int mod)
    {
        if (x % 2 == y % 2)
            return mod;
        else
            return mod == 1 ? 2 : 1;
    }


    /// <summary>
    /// Gives the UV for corner i % 3 on a triangle scaled by 0.77 around (0.5, 0.5): 0 gives
    /// (0.115, 0.278), 1 gives (0.885, 0.278) and 2 gives (0.5, 0.944). A negative i keeps a
    /// negative remainder and gets zero.
    /// </summary>
    public override Vector3 GetBackUv(int i)
    {
        float uvScale = 0.77f;
        i %= 3;
        if (i == 0)
            return new Vector3(0.5f - (uvScale * tri_a / 2), 0.5f - (uvScale * h / 3), 0);
        if (i == 1)
            return new Vector3(0.5f + (uvScale * tri_a / 2), 0.5f - (uvScale * h / 3), 0);
        if (i == 2)
            return new Vector3(0.5f, 0.5f + (uvScale * 2 * h / 3), 0);

        return Vector3.zero;
    }
}
