using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Keeps one-cell pieces. Their count is saved for each mode, and while it is above zero one of
/// them lies in the chest's slot, ready to be taken out (TouchControl picks it like a hand piece).
/// </summary>
public class InlayChest : InlayMesh
{
	/// <summary>
	/// The count badge; TouchControl takes a drop on it as a drop on the chest.
	/// </summary>
	public Button3D button;

	private int chestCount;
	private InlayPiece chestPiece;
	private TextMeshPro countText;

	public InlayChest(Shape shape)
	{
		RootObject.name = "InlayChest";
		RootObject.AddComponent<BoxCollider>().size = new Vector3(2.2f, 2.2f, 0.5f);

		GameObject chest = ToolkitUtils.InstantiateResource("Prefabs/Tools/Chest");
		chest.transform.parent = RootObject.transform;
		chest.transform.localPosition = new Vector3(0f, 0f, 0.2f);
		chest.transform.localScale = Vector3.one;

		// The slot is a cell of the board's shape.
		GameObject slot = GemCreator.CreateBackMesh(new List<Vector3>(GemGeometry.GetGeometry(shape).GetBackPoly()),
			GemMaterial.Instance.GemBack[(int)shape, 0], shape);
		slot.transform.parent = RootObject.transform;
		slot.transform.localPosition = Vector3.zero;
		slot.transform.localScale = Vector3.one;

		button = ToolkitUtils.CreateScriptedObject<Button3D>(RootObject.transform, "ChestButton");
		button.gameObject.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.3f);
		button.transform.localPosition = new Vector3(1.4f, 0.8f, -0.3f);
		countText = ToolkitUtils.CreateCenteredTextMeshPro(button.transform, "");
		countText.transform.localScale = 1.5f * Texting.SCALE;

		ToolkitUtils.ChangeLayer(RootObject, PuzzleInlay.GAME_LAYER);
	}

	public void InitChestCount()
	{
		chestCount = DataStorage.GetModeStorage(PuzzleInlay.Instance.ShapePattern.Mode);
		FillChest();
	}

	public InlayPiece GetChestPiece()
	{
		return chestPiece;
	}

	/// <summary>
	/// Only one-cell pieces are kept. The first lies in the slot; others only add to the count.
	/// </summary>
	public bool PieceToChest(InlayPiece piece)
	{
		if (piece == chestPiece || !piece.Pattern.rawName.Equals(PieceId.one)) return false;

		if (chestPiece == null)
		{
			chestPiece = piece;
			piece.ChangeInitPosition(RootObject.transform.localPosition);
		}
		else
		{
			piece.SetMeshActive(false);
		}
		SaveCount(chestCount + 1);
		return true;
	}

	/// <summary>
	/// The piece taken out was placed, broken or burnt; the next kept one takes the slot.
	/// </summary>
	public void PieceRemove(InlayPiece piece)
	{
		chestPiece = null;
		SaveCount(chestCount - 1);
		FillChest();
	}

	public void SetChestPosition(Vector3 pos)
	{
		RootObject.transform.localPosition = pos;
		if (chestPiece != null) chestPiece.ChangeInitPosition(pos);
	}

	private void FillChest()
	{
		if (chestPiece == null && chestCount > 0)
		{
			chestPiece = PuzzleInlay.Instance.CreatePiece(PieceId.one);
			chestPiece.InitPositionAndShow(RootObject.transform.localPosition);
		}
		countText.text = chestCount.ToString();
	}

	private void SaveCount(int count)
	{
		chestCount = count;
		DataStorage.SetModeStorage(PuzzleInlay.Instance.ShapePattern.Mode, chestCount);
		countText.text = chestCount.ToString();
	}
}
