using UnityEngine;

/// <summary>
/// The wheel at the bottom left of the game screen. It is a Button3D, so GameMaster hands a tap on
/// it to UpdateAction and TouchControl never sees that press; the tap turns the hand.
/// </summary>
public class InlayRotate : InlayMesh, IAction
{
	private Button3D button;

	public InlayRotate()
	{
		RootObject.name = "InlayRotate";

		button = Button3D.CreateIconButton(null, "Prefabs/Tools/Rotate", this, Action.ROTATE);
		button.transform.parent = RootObject.transform;
		button.transform.localPosition = Vector3.zero;
		button.transform.localScale = Vector3.one;
		button.BoxCollider.size = new Vector3(2f, 2f, 0.3f);

		ToolkitUtils.ChangeLayer(RootObject, PuzzleInlay.GAME_LAYER);
	}

	public void UpdateAction(Button3D button)
	{
		PuzzleInlay.Instance.RotatePieces();
	}

	public override void DestroyMesh()
	{
		// Button3D keeps a list of live buttons, which must not hold the destroyed wheel.
		button.DestroyButton();
		base.DestroyMesh();
	}
}
