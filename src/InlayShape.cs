/*
 * Builds the board that a level's pattern describes and records which cells placed pieces cover.
 * The constructor makes one back mesh for each nonzero cell of the pattern's rotation table and
 * parents it under RootObject. Only then does it create the targeter and painter that work on this
 * instance. PiecePlace asks the pattern for a matching coordinate list and, on a match, attaches
 * the piece and writes tile ids into TilePlacementTable. PieceRemoved clears those same cells, and
 * CountEmpty reports how many board cells are still uncovered.
 */
using System.Collections.Generic;
using UnityEngine;

public class InlayShape : InlayMesh
{
	public const float Z_OFFSET = 10;

	public ShapePattern Pattern { get; set; }
	public ShapeTargeter Targeter { get; set; }
	public ShapePainter Painter { get; set; }
	public string[,] TilePlacementTable { get; set; }
	public MeshRenderer[,] RendererTable { get; set; }
	public List<InlayPiece> PlacedPieces { get; set; }

	public InlayShape (ShapePattern shapePattern)
	{
		RootObject.name = "Shape";

		Pattern = shapePattern;

		// Both tables have the same dimensions as the rotation table. The first index acts as py
		// and the second as px, as the [py, px] writes in PiecePlace and the swapped (j, i) passed
		// to GetCenterPosition show.
		RendererTable = new MeshRenderer[Pattern.RotationTable.GetLength(0), Pattern.RotationTable.GetLength(1)];
		TilePlacementTable = new string[Pattern.RotationTable.GetLength(0), Pattern.RotationTable.GetLength(1)];

		PlacedPieces = new List<InlayPiece>();

		for (int j = 0; j < Pattern.RotationTable.GetLength(1); j++)
		{
			for (int i = 0; i < Pattern.RotationTable.GetLength(0); i++)
			{
				// A zero entry is a cell outside the board: it gets no renderer, so its
				// RendererTable slot stays null, and CountEmpty never counts it.
				if (Pattern.RotationTable[i, j] != 0)
				{
					// The back polygon turns by 180 degrees times (value - 1): a value of 1 keeps
					// it as it is, and a value of 2 flips it by 180.
					Vector3[] backRotated = GemMath.RotateByAngle(Pattern.geometry.GetBackPoly(), 180f * (Pattern.RotationTable[i, j] - 1));
					RendererTable[i, j] = GemCreator.CreateBackMesh(new List<Vector3>(backRotated),
						GemMaterial.Instance.GetShapeBackMaterial(Pattern, Pattern.UseColors ? Pattern.ColorTable[i, j] : 0),
						Pattern.Shape).GetComponent<MeshRenderer>();
					RendererTable[i, j].transform.parent = RootObject.transform;
					RendererTable[i, j].transform.localScale = Vector3.one;
					RendererTable[i, j].transform.localPosition = Pattern.centerOffset + Pattern.geometry.GetCenterPosition(j, i, Pattern.RotationTable[i, j]);
				}
			}
		}

		Targeter = new ShapeTargeter(this);
		Painter = new ShapePainter(this);
	}

	public override void MyUpdate(float dt)
	{
		base.MyUpdate(dt);
		Painter.MyUpdate(dt);
	}

	public bool PiecePlace(InlayPiece inlayPiece)
	{
		List<InlayCoordPoint> coordList = Pattern.GetClosestMatch(this, inlayPiece);
		if (coordList != null)
		{
			// Entry 0 of the list only anchors the position, and the tile loop below starts at 1.
			// So entry 0 never writes a tile.
			int startX = coordList[0].px;
			int startY = coordList[0].py;
			Vector3 center = Pattern.centerOffset + Pattern.geometry.GetCenterPosition(startX, startY,
				Pattern.geometry.GetRotationId(startX, startY, Pattern.crossId));

			inlayPiece.RootObject.transform.parent = RootObject.transform;
			// Subtracting FirstCenterOffset makes the piece's first cell land on the anchor cell's
			// center.
			inlayPiece.PlacementPosition = center - inlayPiece.FirstCenterOffset;
			inlayPiece.PlacementCoords = coordList;
			inlayPiece.PlacementShape = this;
			PlacedPieces.Add(inlayPiece);
			for (int i = 1; i < coordList.Count; i++)
			{
				TilePlacementTable[coordList[i].py, coordList[i].px] = coordList[i].tile;
			}
			return true;
		}
		return false;
	}

	public void PieceRemoved(InlayPiece inlayPiece)
	{
		// An unplaced piece has null PlacementCoords, so the call does nothing. Cells are cleared
		// from index 1 to match what PiecePlace wrote.
		if (inlayPiece.PlacementCoords != null)
		{
			for (int i = 1; i < inlayPiece.PlacementCoords.Count; i++)
			{
				TilePlacementTable[inlayPiece.PlacementCoords[i].py, inlayPiece.PlacementCoords[i].px] = null;
			}
			if (PlacedPieces.Contains(inlayPiece))
			{
				PlacedPieces.Remove(inlayPiece);
			}
			inlayPiece.PlacementCoords = null;
			inlayPiece.PlacementShape = null;
		}
	}

	/// <summary>
	/// Counts board cells (nonzero rotation entries) that have no tile. PuzzleInlay treats a result
	/// of 0 as a finished board.
	/// </summary>
	public int CountEmpty()
	{
		int count = 0;
		for (int j = 0; j < Pattern.RotationTable.GetLength(1); j++)
		{
			for (int i = 0; i < Pattern.RotationTable.GetLength(0); i++)
			{
				if (Pattern.RotationTable[i, j] != 0 && TilePlacementTable[i, j] == null)
				{
					count++;
				}
			}
		}
		return count;
	}
}
