using UnityEngine;
using TMPro;

/// <summary>
/// The chest on the bonus screen after a gold level; DataStorage.GetChestBonus has already added
/// the tool. A tap opens it and the tool rises out of it; then the chest goes and its collider is
/// disabled, which tells ShapesMenuChest to go on.
/// </summary>
public class InlayBonusChest : InlayMesh
{
	/// <summary>
	/// Seconds the won tool is shown.
	/// </summary>
	public const float SHOW_TIME = 1.5f;

	public BoxCollider boxCollider;

	private GameObject toolObject;
	private TextMeshPro prizeText;
	private bool opened;
	private float showTime;

	public InlayBonusChest()
	{
		RootObject.name = "InlayBonusChest";
		RootScale = 2f;

		GameObject chest = ToolkitUtils.InstantiateResource("Prefabs/Tools/Chest");
		chest.transform.parent = RootObject.transform;
		chest.transform.localPosition = Vector3.zero;
		chest.transform.localScale = Vector3.one;

		boxCollider = RootObject.AddComponent<BoxCollider>();
		boxCollider.size = new Vector3(2.2f, 2.2f, 0.5f);

		prizeText = ToolkitUtils.CreateCenteredTextMeshPro(RootObject.transform, "");
		prizeText.transform.localPosition = new Vector3(0f, 2.6f, -0.5f);
		prizeText.transform.localScale = 1.5f * Texting.SCALE;

		ToolkitUtils.ChangeLayer(RootObject, PuzzleInlay.GAME_LAYER);
	}

	/// <summary>
	/// position is in GameRoot space.
	/// </summary>
	public void ShowChest(Tool tool, Vector3 position)
	{
		toolObject = ToolkitUtils.InstantiateResource("Prefabs/Tools/" + tool);
		toolObject.transform.parent = RootObject.transform;
		toolObject.transform.localPosition = new Vector3(0f, 0f, -0.5f);
		toolObject.transform.localScale = Vector3.one;
		toolObject.SetActive(false);

		prizeText.text = "+1 " + (tool == Tool.FillPotion ? Texting.INFO_POTION : Texting.INFO_HAMMER);
		prizeText.gameObject.SetActive(false);

		opened = false;
		boxCollider.enabled = true;
		SetMeshActive(true);
		RootObject.transform.localPosition = position;
	}

	public override void MyUpdate(float dt)
	{
		if (!opened)
		{
			// A tap: pressed and released on the chest without a drag.
			if (InputState.IsSelected(RootObject) && InputState.IsReleasedOn(RootObject) && !InputState.dragged)
			{
				opened = true;
				showTime = 0;
				toolObject.SetActive(true);
				prizeText.gameObject.SetActive(true);
				Sounds.PlaySound(Sound.VAULT_OPEN);
			}
		}
		else if (boxCollider.enabled)
		{
			showTime += dt;
			// The tool rises for a second, then waits.
			toolObject.transform.localPosition = Vector3.Lerp(new Vector3(0f, 0f, -0.5f), new Vector3(0f, 1.5f, -0.5f), showTime);
			if (showTime >= SHOW_TIME)
			{
				boxCollider.enabled = false;
				SetMeshActive(false);
			}
		}
	}
}
