using UnityEngine;

/// <summary>
/// Breaks the piece under its tip: a placed one frees its cells, a hand or chest one is replaced.
/// </summary>
public class InlayPickAxe : InlayTool
{
	private InlayPiece litPiece;

	public InlayPickAxe() : base(Tool.PickAxe)
	{
	}

	public override void MyUpdate(float dt)
	{
		// The piece under the tip shows the tool's selection colour.
		if (litPiece != PieceUnder)
		{
			if (litPiece != null) litPiece.Painter.RestoreMaterials();
			litPiece = PieceUnder;
			if (litPiece != null) litPiece.Painter.TmpMaterial =
				GemMaterial.Instance.GetToolSelectionMaterial(PuzzleInlay.Instance.ShapePattern, this);
		}
	}

	public override void ExecuteTool()
	{
		if (PieceUnder != null)
		{
			PuzzleInlay.Instance.PlayEffectParticles(PieceUnder.RootObject.transform.position);
			PuzzleInlay.Instance.PieceBreak(PieceUnder);
			SpendTool();
		}
	}
}
