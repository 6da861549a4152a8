using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tells whether a ray crosses one of a piece's cells.
/// </summary>
public class PieceTargeter
{
   private InlayPiece inlayPiece;

   public PieceTargeter(InlayPiece inlayPiece)
   {
      this.inlayPiece = inlayPiece;
   }

   /// <summary>
   /// Works in RotationBase space, where the collider outlines lie at z 0 as the meshes were
   /// built, so the piece's current rotation, position and scale are followed.
   /// </summary>
   public bool CheckRayCollision(Ray ray)
   {
      Vector3 point = ShapeTargeter.PlaneHit(inlayPiece.RotationBase.transform, ray);

      List<Vector3>[,] cells = inlayPiece.Pattern.colliderVerticesMatrix;
      for (int y = 0; y < cells.GetLength(0); y++)
      {
         for (int x = 0; x < cells.GetLength(1); x++)
         {
            if (cells[y, x] != null && GemMath.CollisionCheck(cells[y, x], point))
            {
               return true;
            }
         }
      }
      return false;
   }
}
