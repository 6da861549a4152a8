using UnityEngine;

/// <summary>
/// Marks the pointer while a piece is held; the piece itself is drawn currentOffset above it, so
/// the finger does not hide it.
/// </summary>
public class WidgetOffsetter : MonoBehaviour
{
	/// <summary>
	/// GameRoot-local offset of a held piece from the pointer, scaled by the piece's press offset.
	/// </summary>
	public static Vector3 currentOffset = new Vector3(0, InlayPiece.RADIUS, 0);

	private SpriteRenderer pointerSprite;

	public void BuildWidget()
	{
		pointerSprite = ToolkitUtils.CreateSpriteRenderer(transform, "selection");
		pointerSprite.transform.localScale = 0.5f * Vector3.one;
	}

	/// <summary>
	/// Shown at the pointer while a piece is held; a null piece hides it.
	/// </summary>
	public void TrackPiece(Vector3 worldPos, InlayPiece piece)
	{
		gameObject.SetActive(piece != null);
		transform.position = worldPos;
	}
}
