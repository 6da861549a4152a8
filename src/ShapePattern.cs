using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level: the board's cells (RotationTable, 0 empty, else the cell's orientation), their
/// colours, the pieces and tiles it deals and the best score its book estimates.
/// </summary>
public class ShapePattern
{
	public GemGeometry geometry;
	public Vector3 centerOffset;
	public int crossId;

	public Shape Shape { get; set; }
	public Mode Mode { get; set; }
	public string NameKey { get; set; }
	public int[,] RotationTable { get; set; }
	public int[,] ColorTable { get; set; }
	public int TileCount { get; set; }
	public string[] AvailablePieces { get; set; }
	public string[] AvailableTiles { get; set; }
	public string[] Args { get; set; }
	public bool UseTiles { get; set; }
	public bool UseColors { get; set; }
	public bool UseEnigma { get; set; }
	public int MaxEst { get; set; }

	public ShapePattern(Shape shape, Mode mode, string nameKey, int[,] rotationTable, int[,] colorTable, string[] availablePieces)
	{
		Shape = shape;
		Mode = mode;
		NameKey = nameKey;
		RotationTable = rotationTable;
		// The digits of the level's rows: on a COLORS level each is its cell's colour id.
		ColorTable = colorTable;
		AvailablePieces = availablePieces;

		geometry = GemGeometry.GetGeometry(shape);
		centerOffset = GemMath.GetBorderOffset(geometry.GetBackPoly(rotationTable));

		for (int y = 0; y < rotationTable.GetLength(0); y++)
		{
			for (int x = 0; x < rotationTable.GetLength(1); x++)
			{
				if (rotationTable[y, x] != 0)
				{
					// GetRotationId is its own inverse, so it gives the id that yields this cell's
					// orientation here.
					if (TileCount == 0) crossId = geometry.GetRotationId(x, y, rotationTable[y, x]);
					TileCount++;
				}
			}
		}
	}

	/// <summary>
	/// The held piece's root is seen along the game camera's ray on the board's plane. Each anchor
	/// (the board cell under the origin of the piece's current table) whose resting position lies
	/// within a cell of one of the place points around it is tried, and the nearest fit wins.
	/// Returns the anchor, then every covered cell with the piece's tile there, or null.
	/// </summary>
	public List<InlayCoordPoint> GetClosestMatch(InlayShape inlayShape, InlayPiece inlayPiece)
	{
		Vector3 eye = GameMaster.Instance.GameCamera.transform.position;
		Vector3 held = ShapeTargeter.PlaneHit(inlayShape.RootObject.transform, new Ray(eye, inlayPiece.RootObject.transform.position - eye));
		held.z = 0;

		float reach = geometry.GetBackVert()[0].magnitude;
		List<InlayCoordPoint> closest = null;
		float closestDistance = float.MaxValue;

		for (int sy = 0; sy < RotationTable.GetLength(0); sy++)
		{
			for (int sx = 0; sx < RotationTable.GetLength(1); sx++)
			{
				// Where PiecePlace would put the piece's root for this anchor.
				Vector3 place = centerOffset + geometry.GetCenterPosition(sx, sy, geometry.GetRotationId(sx, sy, crossId)) - inlayPiece.FirstCenterOffset;
				place.z = 0;

				bool inReach = false;
				for (int i = 0; i < geometry.placePointOffsets.Count; i++)
				{
					if ((held + geometry.placePointOffsets[i] - place).magnitude <= reach) inReach = true;
				}

				if (inReach && (place - held).magnitude < closestDistance)
				{
					List<InlayCoordPoint> fit = GetFit(inlayShape, inlayPiece, sx, sy);
					if (fit != null)
					{
						closest = fit;
						closestDistance = (place - held).magnitude;
					}
				}
			}
		}
		return closest;
	}

	/// <summary>
	/// Null when a cell of the piece falls off the board, on a taken cell, on a cell of the other
	/// orientation, or on a cell of another colour than a coloured piece's.
	/// </summary>
	private List<InlayCoordPoint> GetFit(InlayShape inlayShape, InlayPiece inlayPiece, int sx, int sy)
	{
		int[,] pieceTable = inlayPiece.CurrentRotationTable;
		List<InlayCoordPoint> coords = new List<InlayCoordPoint>();
		coords.Add(new InlayCoordPoint(sx, sy));

		for (int py = 0; py < pieceTable.GetLength(0); py++)
		{
			for (int px = 0; px < pieceTable.GetLength(1); px++)
			{
				if (pieceTable[py, px] != 0)
				{
					int x = sx + px;
					int y = sy + py + geometry.GetYShift(sx, x);
					if (x >= RotationTable.GetLength(1) || y >= RotationTable.GetLength(0)
						|| RotationTable[y, x] != pieceTable[py, px]
						|| inlayShape.TilePlacementTable[y, x] != null
						|| (UseColors && inlayPiece.ColorId != 0 && ColorTable[y, x] != inlayPiece.ColorId))
					{
						return null;
					}
					coords.Add(new InlayCoordPoint(x, y, inlayPiece.GetTile(py, px)));
				}
			}
		}
		return coords;
	}
}
