using UnityEngine;

/// <summary>
/// Burns a piece dropped on it (PuzzleInlay.PieceBurn takes half its points), then stays out until
/// the next piece is placed on the board.
/// </summary>
public class InlayFurnace : InlayMesh
{
	private bool burning = true;
	private ParticleSystem fire;
	private Material burnMaterial;
	private InlayPiece burnPiece;

	public InlayFurnace()
	{
		RootObject.name = "InlayFurnace";
		RootObject.AddComponent<BoxCollider>().size = new Vector3(2.4f, 2.2f, 0.5f);

		GameObject furnace = ToolkitUtils.InstantiateResource("Prefabs/Tools/Furnace");
		furnace.transform.parent = RootObject.transform;
		furnace.transform.localPosition = Vector3.zero;
		furnace.transform.localScale = Vector3.one;

		fire = ToolkitUtils.InstantiateResource("Particles/FX_Fire_02").GetComponent<ParticleSystem>();
		fire.transform.parent = RootObject.transform;
		fire.transform.localPosition = new Vector3(0f, 0f, -0.5f);
		fire.Play();

		burnMaterial = ToolkitUtils.GetResourceMaterial(GemMaterial.GEM_BURN);

		ToolkitUtils.ChangeLayer(RootObject, PuzzleInlay.GAME_LAYER);
	}

	public bool IsFurnaceBurning()
	{
		return burning;
	}

	/// <summary>
	/// The held piece glows as burning while it is over the lit furnace.
	/// </summary>
	public void PieceOverFurnace(InlayPiece piece)
	{
		burnPiece = piece;
		piece.Painter.TmpMaterial = burnMaterial;
	}

	public void FurnaceClear()
	{
		if (burnPiece != null)
		{
			burnPiece.Painter.RestoreMaterials();
			burnPiece = null;
		}
	}

	public void FurnaceBurnout()
	{
		burning = false;
		burnPiece = null;
		fire.Stop();
	}

	public void FurnaceRestore()
	{
		burning = true;
		if (!fire.isPlaying) fire.Play();
	}
}
