using UnityEngine;

/// <summary>
/// Fills the empty board cell under its tip with a one-cell piece, which counts as a placed piece;
/// on a coloured board the piece takes the cell's colour.
/// </summary>
public class InlayFillPotion : InlayTool
{
	private InlayCoordPoint litCell;

	public InlayFillPotion() : base(Tool.FillPotion)
	{
	}

	public override void MyUpdate(float dt)
	{
		// The empty cell under the tip shows the tool's selection colour.
		InlayCoordPoint cell = IsEmptyCell(CoordUnder) ? CoordUnder : null;
		if (!Equals(litCell, cell))
		{
			InlayShape shape = PuzzleInlay.Instance.InlayShape;
			shape.Painter.ClearHighlight();
			litCell = cell;
			if (cell != null) shape.RendererTable[cell.py, cell.px].sharedMaterial =
				GemMaterial.Instance.GetToolSelectionMaterial(shape.Pattern, this);
		}
	}

	public override void ExecuteTool()
	{
		if (IsEmptyCell(CoordUnder))
		{
			InlayShape shape = PuzzleInlay.Instance.InlayShape;
			ShapePattern pattern = shape.Pattern;
			int px = CoordUnder.px;
			int py = CoordUnder.py;

			InlayPiece piece = PuzzleInlay.Instance.CreatePiece(PieceId.one);
			if (pattern.UseColors) piece.Recolorize(pattern.ColorTable[py, px]);
			// Each turn flips a one-cell triangle, so one turn makes it face the way the cell does.
			if (piece.CurrentRotationTable[0, 0] != pattern.RotationTable[py, px]) piece.Rotate();

			// Laid over its cell, where InlayShape.PiecePlace matches it.
			piece.SetMeshActive(true);
			piece.RootObject.transform.parent = shape.RootObject.transform;
			piece.PlacementPosition = pattern.centerOffset +
				pattern.geometry.GetCenterPosition(px, py, pattern.RotationTable[py, px]) - piece.FirstCenterOffset;
			shape.PiecePlace(piece);

			Sounds.PlaySound(Sound.POTION);
			SpendTool();
			PuzzleInlay.Instance.PiecePlaced(piece);
		}
	}

	private bool IsEmptyCell(InlayCoordPoint cell)
	{
		return cell != null && PuzzleInlay.Instance.InlayShape.TilePlacementTable[cell.py, cell.px] == null;
	}
}
