/*
 * Turns a shape's source cell table into what a piece needs for each of the geometry's rotations:
 * rotation and tile tables, mesh border and face vertices, per-cell collider vertices and
 * first-cell offsets. The constructor's order matters. The tables come first because the border
 * step reads rotation 0, and the border step sets massCenterOffset before the collider vertices
 * add it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PiecePattern
{
   public int points = 10;
   public string rawName;
   public int[][,] rotationTable;
   public int[][,] tileTable;

   public List<Vector3> frontPolys = new List<Vector3>();
   public List<Vector3> frontBorder = new List<Vector3>();
   public List<Vector3> backBorder = new List<Vector3>();

   public List<Vector3>[,] colliderVerticesMatrix;

   public Vector3 massCenterOffset;
   public Vector3[] firstCellOffset;

   public PiecePattern(Shape shapeType, string pieceName, int[,] sourceTable, int points)
   {
      ShapeType = shapeType;
      rawName = pieceName;
      this.points = points;

      GenerateTables(sourceTable);
      PrepareBorders();
      GenerateColliderVertices(sourceTable);
      PrepareFirstCellOffset();
   }


   public static char P_NEUTRAL = 'N';

   public static int GetColorId(char color)
   {
      if (color == P_NEUTRAL) return 0;
      // 'N' maps to 0 and letters count from 'A' as 1, e.g. 'C' gives 3.
      return color - 'A' + 1;
   }

   public Shape ShapeType { get; set; }
   public int TileCount { get; set; }

   public int RotatePiece(int rotation)
   {
      // The id wraps to 0 after the last rotation, e.g. with 6 rotations 5 becomes 0.
      return (rotation + 1) % GemGeometry.GetGeometry(ShapeType).maxRotations;
   }

   public int[,] GetRotationTable(int rotation)
   {
      return this.rotationTable[rotation];
   }

   public int[,] GetTileTable(int rotation)
   {
      return this.tileTable[rotation];
   }

   private void GenerateTables(int[,] sourceTable)
   {
      GemGeometry geo = GemGeometry.GetGeometry(ShapeType);
      rotationTable = new int[geo.maxRotations][,];
      rotationTable[0] = sourceTable;

      tileTable = new int[geo.maxRotations][,];
      tileTable[0] = new int[sourceTable.GetLength(0), sourceTable.GetLength(1)];

      for (int py = 0; py < tileTable[0].GetLength(0); py++)
      {
         for (int px = 0; px < tileTable[0].GetLength(1); px++)
         {
            // Occupied cells get tile numbers 1 to TileCount in row-by-row order, e.g. occupied
            // cells at row 0 column 1 and row 1 column 0 get 1 and 2.
            if (sourceTable[py, px] != 0)
            {
               tileTable[0][py, px] = this.TileCount + 1;
               TileCount++;
            }
         }
      }

      // Each later rotation comes from the one before; the geometry returns the rotated rotation
      // and tile tables together.
      for (int i = 1; i < geo.maxRotations; i++)
      {
         int[][,] tables = geo.GetRotationTab(rotationTable[i - 1], tileTable[i - 1]);
         rotationTable[i] = tables[0];
         tileTable[i] = tables[1];
      }
   }

   private void GenerateColliderVertices(int[,] sourceTable)
   {
      GemGeometry geo = GemGeometry.GetGeometry(ShapeType);

      colliderVerticesMatrix = new List<Vector3>[sourceTable.GetLength(0), sourceTable.GetLength(1)];

      for (int i = 0; i < sourceTable.GetLength(1); i++)
      {
         for (int j = 0; j < sourceTable.GetLength(0); j++)
         {
            // Empty cells keep a null list. Occupied ones get the back vertices turned by
            // 180*(value-1) degrees, placed at the cell and shifted by massCenterOffset.
            if (sourceTable[j, i] != 0)
            {
               colliderVerticesMatrix[j, i] = new List<Vector3>();
               Vector3[] backpoly = GemMath.RotateByAngle(geo.GetBackVert(), 180 * (sourceTable[j, i] - 1));
               backpoly = geo.SetMatrixPos(backpoly, i, j, sourceTable[j, i]);

               for (int k = 0; k < backpoly.Length; k++)
               {
                  colliderVerticesMatrix[j, i].Add(backpoly[k] + massCenterOffset);
               }
            }
         }
      }
   }

   private void PrepareBorders()
   {
      GemGeometry geo = GemGeometry.GetGeometry(ShapeType);

      backBorder = geo.GetBackVert(GetRotationTable(0));
      frontBorder = geo.GetFrontVert(GetRotationTable(0));
      frontPolys = geo.GetFrontPoly(GetRotationTable(0));

      // This is the negated mass center of the back border; PieceBuilder shifts every mesh and
      // fall piece by it.
      massCenterOffset = -GemMath.GetMassCenter(backBorder);

      geo.PrepareMesh(frontPolys, frontBorder, backBorder);
   }

   private void PrepareFirstCellOffset()
   {
      GemGeometry geo = GemGeometry.GetGeometry(ShapeType);

      firstCellOffset = new Vector3[geo.maxRotations];

      for (int rot = 0; rot < geo.maxRotations; rot++)
      {
         // For each rotation, this is the negated mass center of that rotation's back border plus
         // the first cell's center offset; InlayPiece reads it for its current RotationId.
         firstCellOffset[rot] = -GemMath.GetMassCenter(geo.GetBackVert(GetRotationTable(rot))) + geo.GetFirstCellCenterOffset(GetRotationTable(rot));
      }
   }
}
