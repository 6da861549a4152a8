using UnityEngine;
using TMPro;

/// <summary>
/// A tool at the bottom of the game screen. TouchControl drags it: its icon follows the pointer
/// with the tip (the icon's origin) on it, TouchControl finds the piece and the board cell under
/// the tip, and on release the tool acts on them. Each use spends one of the saved count, which is
/// shown beside the tool; with none left TouchControl does not pick the tool.
/// </summary>
public abstract class InlayTool : InlayMesh
{
	public Tool Tool { get; set; }
	public int ToolCount { get; set; }
	public InlayPiece PieceUnder { get; set; }
	public InlayCoordPoint CoordUnder { get; set; }

	private GameObject toolObject;
	private TextMeshPro countText;

	public static InlayTool CreateInlayTool(Tool tool)
	{
		if (tool == Tool.FillPotion) return new InlayFillPotion();
		return new InlayPickAxe();
	}

	protected InlayTool(Tool tool)
	{
		Tool = tool;
		RootObject.name = "Tool" + tool;
		RootObject.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 0.5f);

		toolObject = ToolkitUtils.InstantiateResource("Prefabs/Tools/" + tool);
		toolObject.transform.parent = RootObject.transform;
		toolObject.transform.localPosition = Vector3.zero;
		toolObject.transform.localScale = Vector3.one;

		countText = ToolkitUtils.CreateCenteredTextMeshPro(RootObject.transform, "");
		countText.transform.localPosition = new Vector3(0.8f, 0.8f, -0.3f);
		countText.transform.localScale = 1.5f * Texting.SCALE;

		ToolkitUtils.ChangeLayer(RootObject, PuzzleInlay.GAME_LAYER);
	}

	public void InitToolCount()
	{
		ToolCount = DataStorage.GetTool(Tool);
		countText.text = ToolCount.ToString();
	}

	/// <summary>
	/// pos is the pointer in GameRoot space, as GameRoot.GetMouseLocalPos gives it.
	/// </summary>
	public void SetSelectedLocalPosition(Vector3 pos)
	{
		toolObject.transform.position = GameRoot.Instance.transform.TransformPoint(pos);
	}

	public Ray GetPointerRay()
	{
		Camera camera = GameMaster.Instance.GameCamera;
		return camera.ScreenPointToRay(camera.WorldToScreenPoint(toolObject.transform.position));
	}

	/// <summary>
	/// Called on release; acts on PieceUnder or CoordUnder as they were while the tool was dragged.
	/// </summary>
	public abstract void ExecuteTool();

	public void ReturnTool()
	{
		toolObject.transform.localPosition = Vector3.zero;
		PieceUnder = null;
		CoordUnder = null;
	}

	protected void SpendTool()
	{
		ToolCount--;
		DataStorage.SetTool(Tool, ToolCount);
		PuzzleInlay.Instance.ToolUsed = true;
		countText.text = ToolCount.ToString();
	}
}
