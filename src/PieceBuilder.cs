/*
 * Builds an InlayPiece's scene objects from its pattern's rotation-0 data: the gem or tile mesh,
 * the per-cell fall pieces, the selection sprite and the collider. Every visual object is parented
 * under the piece's RotationBase, so turning that object turns them all. Positions are shifted by
 * the pattern's massCenterOffset. Results are stored back on the piece and its painter.
 */
using System.Collections.Generic;
using UnityEngine;

public class PieceBuilder
{
   private InlayPiece piece;
   private PiecePattern pattern;
   private GemGeometry geometry;

   public PieceBuilder(InlayPiece piece)
   {
      this.piece = piece;
      this.pattern = piece.Pattern;
      this.geometry = GemGeometry.GetGeometry(pattern.ShapeType);
   }

   public void BuildGemMesh(Mode mode)
   {
      GameObject gem = GemCreator.CreateGemMesh(pattern.frontPolys, pattern.frontBorder, pattern.backBorder);
      gem.transform.parent = piece.RotationBase.transform;
      gem.transform.localScale = Vector3.one;
      gem.transform.localPosition = pattern.massCenterOffset;

      piece.MeshBase = gem;

      Material mat = GemMaterial.Instance.GetGemPieceMaterial(pattern, mode);
      MeshRenderer rend = GemCreator.SetGemMaterial(gem, mat);
      // Renderer and material are appended together so their indexes match, which RestoreMaterials
      // relies on.
      piece.Painter.PieceRenderers.Add(rend);
      piece.Painter.PieceMaterials.Add(mat);
   }

   public void BuildGemColorMesh(int colorId)
   {
      GameObject gem = GemCreator.CreateGemMesh(pattern.frontPolys, pattern.frontBorder, pattern.backBorder);
      gem.transform.parent = piece.RotationBase.transform;
      gem.transform.localScale = Vector3.one;
      gem.transform.localPosition = pattern.massCenterOffset;

      piece.MeshBase = gem;

      Material mat = GemMaterial.Instance.GetGemColorMaterial(colorId);
      MeshRenderer rend = GemCreator.SetGemMaterial(gem, mat);
      piece.Painter.PieceRenderers.Add(rend);
      piece.Painter.PieceMaterials.Add(mat);
   }

   public void BuildTiles(Dictionary<string, string> tilePrefabs)
   {
      this.piece.MeshBase = ToolkitUtils.CreateGameObject("TilesRoot", this.piece.RotationBase.transform);

      // Rotation-0 tables are used because later rotations are shown by turning RotationBase.
      int[,] tiles = pattern.GetTileTable(0);
      int[,] rotTable = pattern.GetRotationTable(0);

      for (int px = 0; px < tiles.GetLength(1); px++)
      {
         for (int py = 0; py < tiles.GetLength(0); py++)
         {
            if (tiles[py, px] != 0)
            {
               // A cell's tile number k picks piece.Tiles[k-1], whose key selects the prefab; a
               // key missing from tilePrefabs makes the dictionary indexer throw.
               GameObject tile = ToolkitUtils.InstantiateResource(tilePrefabs[piece.Tiles[tiles[py, px] - 1]]);
               tile.transform.parent = piece.MeshBase.transform;
               tile.transform.localRotation = Quaternion.Euler(-90, 0, 0);
               tile.transform.localScale = 0.13f * Vector3.one;
               tile.transform.localPosition = (pattern.massCenterOffset + geometry.GetCenterPosition(px, py, rotTable[py, px])) + new Vector3(0, 0, -0.055f);
            }
         }
      }
   }

   public void BuildPiecesFall()
   {
      List<PieceFall> piecesFall = new List<PieceFall>();

      int[,] rotTable = pattern.GetRotationTable(0);

      for (int px = 0; px < rotTable.GetLength(1); px++)
      {
         for (int py = 0; py < rotTable.GetLength(0); py++)
         {
            if (rotTable[py, px] != 0)
            {
               // A cell value v turns the back polygon by 180*(v-1) degrees, so 1 keeps it and 2
               // flips it.
               Vector3[] back = GemMath.RotateByAngle(geometry.GetBackPoly(), 180 * (rotTable[py, px] - 1));

               Material material = ToolkitUtils.GetResourceMaterial(GemMaterial.PIECES_STR + pattern.ShapeType);
               GameObject go = GemCreator.CreateBackMesh(new List<Vector3>(back), material, pattern.ShapeType);

               go.transform.parent = piece.RotationBase.transform;
               go.transform.localScale = Vector3.one;

               go.transform.localPosition = pattern.massCenterOffset + geometry.GetCenterPosition(px, py, rotTable[py, px]);
               go.transform.localRotation = Quaternion.identity;

               PieceFall pieceFall = go.AddComponent<PieceFall>();
               piecesFall.Add(pieceFall);
            }
         }
      }

      // This replaces the painter's list, which ShowPiecesFall and UpdatePieceFall walk once the
      // piece breaks.
      piece.Painter.PiecesFall = piecesFall;
   }

   public void BuildStandardAdditions()
   {
      SpriteRenderer renderer = ToolkitUtils.CreateSpriteRenderer(piece.RotationBase.transform, "selection");
      renderer.transform.localPosition = new Vector3(0, 0, 0);
      // Sizes are divided by RootScale, e.g. RootScale 0.5 turns RADIUS 1.5 into a collider radius
      // of 3. The sprite stays hidden until the selection ring fades in.
      renderer.transform.localScale = 1.35f / piece.RootScale * Vector3.one;
      renderer.gameObject.SetActive(false);

      SphereCollider coll = piece.RootObject.AddComponent<SphereCollider>();
      coll.radius = InlayPiece.RADIUS / piece.RootScale;

      piece.CircleSprite = renderer;
      piece.PieceCollider = coll;
   }
}
