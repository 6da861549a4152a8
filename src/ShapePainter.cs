using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Colours the board: the cells that a held piece would take, and once the level ends the placed
/// pieces in the colour of the stars won.
/// </summary>
public class ShapePainter
{
	/// <summary>
	/// Seconds between two pieces taking the prize colour.
	/// </summary>
	public const float PRIZE_DELAY = 0.1f;

	private InlayShape inlayShape;
	private List<InlayPiece> prizePieces = new List<InlayPiece>();
	private Material prizeMaterial;
	private float prizeTime;

	public ShapePainter(InlayShape inlayShape)
	{
		this.inlayShape = inlayShape;
	}

	public void MyUpdate(float dt)
	{
		// The prize colour runs over the placed pieces one after another.
		if (prizePieces.Count > 0)
		{
			prizeTime += dt;
			if (prizeTime >= PRIZE_DELAY)
			{
				prizeTime = 0;
				prizePieces[0].Painter.PieceMaterial = prizeMaterial;
				prizePieces.RemoveAt(0);
			}
		}
	}

	/// <summary>
	/// Lights the cells the piece would take if it were dropped now; call ClearHighlight first.
	/// </summary>
	public void UpdateHighlight(InlayPiece piece)
	{
		List<InlayCoordPoint> match = inlayShape.Pattern.GetClosestMatch(inlayShape, piece);
		if (match != null)
		{
			// Entry 0 is the anchor cell; the covered cells follow.
			for (int i = 1; i < match.Count; i++)
			{
				inlayShape.RendererTable[match[i].py, match[i].px].sharedMaterial =
					GemMaterial.Instance.GetShapeSelectionMaterial(inlayShape.Pattern, GetCellColor(match[i].py, match[i].px));
			}
		}
	}

	public void ClearHighlight()
	{
		for (int y = 0; y < inlayShape.RendererTable.GetLength(0); y++)
		{
			for (int x = 0; x < inlayShape.RendererTable.GetLength(1); x++)
			{
				if (inlayShape.RendererTable[y, x] != null)
				{
					inlayShape.RendererTable[y, x].sharedMaterial =
						GemMaterial.Instance.GetShapeBackMaterial(inlayShape.Pattern, GetCellColor(y, x));
				}
			}
		}
	}

	/// <summary>
	/// Stars 0 to 3 pick the black, bronze, silver or gold target material.
	/// </summary>
	public void PrizePaint(int stars, List<InlayPiece> pieces)
	{
		prizeMaterial = GemMaterial.Instance.GemTarget[stars];
		prizePieces = new List<InlayPiece>(pieces);
		prizeTime = 0;
	}

	private int GetCellColor(int y, int x)
	{
		return inlayShape.Pattern.UseColors ? inlayShape.Pattern.ColorTable[y, x] : 0;
	}
}
