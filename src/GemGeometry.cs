using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// parent class for GemGeometryTri,GemGeometrySqr and GemGeometryHex
/// </summary>
public abstract class GemGeometry {
    /// <summary>
    /// returns the Geometry for the given type
    /// </summary>
    public static GemGeometry GetGeometry(Shape type) {
        // Each shape's geometry is created lazily and cached in a static field, so every caller
        // shares one instance per shape.
        if (type==Shape.TRI) {
            if (triGeometry==null) {
                triGeometry=new GemGeometryTri();
            }
            return triGeometry;
        } else if (type==Shape.SQR) {
            if (sqrGeometry==null) {
                sqrGeometry=new GemGeometrySqr();
            }
            return sqrGeometry;
        } else if (type==Shape.HEX) {
            if (hexGeometry==null) {
                hexGeometry=new GemGeometryHex();
            }
            return hexGeometry;
        }
        // Any shape other than TRI, SQR or HEX gives null, so callers must check the result before
        // using it.
        return null;
    }

    
    private static GemGeometryTri triGeometry;
    private static GemGeometrySqr sqrGeometry;
    private static GemGeometryHex hexGeometry;
    

//------ CONSTRUCTOR -------

    protected GemGeometry() {
        // empty constructor
    }


//------ INSTANCE -------

    public int maxRotations=1;
    public int vertexCount; // vertex count for each gem
    /// <summary>
    /// gem piece offset by first place cell
    /// </summary>
    public List<Vector3>placePointOffsets=new List<Vector3>();
    /// <summary>
    /// offset needed for the cell
    /// </summary>
    public abstract Vector3 GetCenterPosition(int x, int y, int r);
    /// <summary>
    /// mesh vertex for the back layer
    /// </summary>
    public abstract Vector3[] GetBackVert();
    /// <summary>
    /// takes the back vertex array as an input
    /// </summary>
    /// <param name="table">gem cell-filling table</param>
    public abstract List<Vector3> GetBackVert(int[,] table);
    /// <summary>
    /// takes the back poly vertex array as an input
    /// </summary>
    /// <param name="table">gem cell-filling table</param>
    public abstract List<Vector3> GetBackPoly(int[,] table);
    /// <summary>
    /// vertex mesh for the back layer
    /// </summary>
    public abstract Vector3[] GetBackPoly();
    /// <summary>
    /// vertex mesh for the front layer
    /// </summary>
    public abstract Vector3[] GetFrontVert();
    /// <summary>
    /// takes the front poly vertex array as an input
    /// </summary>
    /// <param name="table">gem cell-filling table</param>
    public abstract List<Vector3> GetFrontPoly(int[,] table);
    /// <summary>
    /// poly mesh for the front layer
    /// </summary>
    public abstract Vector3[] GetFrontPoly();

    /// <summary>
    /// takes the front poly vertex array as an input
    /// </summary>
    /// <param name="table">gem cell-filling table</param>
    public abstract List<Vector3> GetFrontVert(int[,] table);
    /// <summary>
    /// projects the source mesh to a matrix using the correct horizontal shifts
    /// </summary>
    public abstract Vector3[] SetMatrixPos(Vector3[] vectors, int x, int y, int r);
    /// <summary>
    /// generates a table cell-filling combinations of the given table
    /// </summary>
    /// <param name="sourceTiles">table of unique gems</param>
    public abstract int[][,] GetRotationTab(int[,] sourceTab, int[,] sourceTiles);
    
    /// <summary>
    /// prepares the mesh object
    /// </summary>
    public abstract void PrepareMesh(List<Vector3>top, List<Vector3>front, List<Vector3>back);

    /// <summary>
    /// The base geometry needs no offset for the first cell. Subclasses may override this.
    /// </summary>
    public virtual Vector3 GetFirstCellCenterOffset(int[,] table) {
        return Vector3.zero;
    }
    
    /// <summary>
    /// makes the table1 based cell-filling combinations of our table traversable from our point (0,0) 
    /// </summary>
    public virtual int[,] ConvertTileTable(int[,] table) {
        return table;
    }

    /// <summary>
    /// the filling method flag
    /// </summary>
    public virtual int GetRotationId(int x, int y, int mod) {
        return 1;
    }

    /// <summary>
    /// gets poly mesh uv frame of the back layer
    /// </summary>
    public virtual Vector3 GetBackUv(int i) {
        return Vector3.zero;
    }

    /// <summary>
    /// gets the y-shift for the certain column
    /// </summary>
    public virtual int GetYShift(int startX, int cx) {
        return 0;
    }

    /// <summary>
    /// converts the cell-filling combinations table into table of possible rotations
    /// or checks if the cell can be placed
    /// </summary>
    public virtual int[,] ConvertRotationTable(int[,] table,int startRotation) {
        // Dimension 0 is rows (y) and dimension 1 is columns (x). Tables throughout are indexed
        // [y,x].
        int w=table.GetLength(1); //width of the table
        int h=table.GetLength(0); //height of the table
        int[,] ret=new int[h,w];
        for (int y=0;y<h;y++) {
            for (int x=0;x<w;x++) {
                // if cell is not 0, it possible to place
                ret[y,x]=(table[y,x]==0)?0:1;
            }
        }
        return ret;
    }

    /// <summary>
    /// cuts the free trail of a table
    /// </summary>
    public virtual int[,] TrimTable(int[,] tab) {
        // These start at the extreme int values so that the first non-zero cell sets all four
        // bounds.
        int minX=int.MaxValue;
        int minY=int.MaxValue;
        int maxX=int.MinValue;
        int maxY=int.MinValue;
        int x,y;
        for (x=0;x<tab.GetLength(1);x++) {
            for (y=0;y<tab.GetLength(0);y++) {
                if (tab[y,x]!=0) {
                    if (x<minX) {
                        minX=x;
                    }
                    if (x>maxX) {
                        maxX=x;
                    }
                    if (y<minY) {
                        minY=y;
                    }
                    if (y>maxY) {
                        maxY=y;
                    }
                }
            }
        }
        // If the table has no non-zero cell, the bounds stay at their start values. The size
        // expression then overflows and the array allocation throws, so callers must pass at least
        // one filled cell.
        int[,] ret=new int[maxY-minY+1,maxX-minX+1];
        for (x=0;x<tab.GetLength(1);x++) {
            for (y=0;y<tab.GetLength(0);y++) {
                if (tab[y,x]!=0) {
                    // Cell values are copied unchanged, shifted so the filled area starts at
                    // [0,0]. For example, a single filled cell at [2,3] becomes a 1x1 table.
                    ret[y-minY,x-minX]=tab[y,x];
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// adds the empty row to the left and to the right of the table
    /// to prevent the gem from occupying the unavailable places on the final stage.
    /// </summary>
    public virtual int[,] ExtendTable(int[,] tab) {
        return tab;
    }

}
