/*
 * Swaps and restores materials on a piece's mesh renderers and drives its fall pieces.
 * PieceBuilder fills PieceRenderers and PieceMaterials in parallel, index for index.
 */
using UnityEngine;
using System.Collections.Generic;

public class PiecePainter
{
   private InlayPiece inlayPiece;

   public PiecePainter(InlayPiece inlayPiece)
   {
      this.inlayPiece = inlayPiece;
      this.PieceRenderers = new List<MeshRenderer>();
      this.PieceMaterials = new List<Material>();
   }

   public List<MeshRenderer> PieceRenderers { get; set; }
   public List<Material> PieceMaterials { get; set; }
   public List<PieceFall> PiecesFall { get; set; }

   /// <summary>
   /// This changes what the renderers show without touching PieceMaterials, so RestoreMaterials can
   /// put the recorded materials back.
   /// </summary>
   public Material TmpMaterial
   {
      set
      {
         if(PieceRenderers != null)
         {
            for(int i = 0; i < PieceRenderers.Count; ++i)
            {
               this.PieceRenderers[i].sharedMaterial = value;
            }
         }
      }
   }

   public Material PieceMaterial
   {
      // Returns the first recorded material; an empty list makes this throw.
      get { return PieceMaterials[0]; }

      set
      {
         if(PieceRenderers != null)
         {
            PieceMaterials.Clear();
            for(int i = 0; i < PieceRenderers.Count; ++i)
            {
               this.PieceRenderers[i].sharedMaterial = value;
               PieceMaterials.Add(value);
            }
         }
      }
   }
      
   public void RestoreMaterials()
   {
      if(PieceRenderers != null)
      {
         for(int i = 0; i < PieceRenderers.Count; ++i)
         {
            this.PieceRenderers[i].sharedMaterial = PieceMaterials[i];
         }
      }
   }

   /// <summary>
   /// Both loops need PiecesFall, which PieceBuilder.BuildPiecesFall sets.
   /// </summary>
   public void ShowPiecesFall()
   {
      for (int i = 0; i < PiecesFall.Count; i++)
      {
         this.PiecesFall[i].InitFall();
      }
   }

   public void UpdatePieceFall(float dt)
   {
      for (int i = 0; i < PiecesFall.Count; i++)
      {
         this.PiecesFall[i].UpdateFall(dt);
      }
   }
}
