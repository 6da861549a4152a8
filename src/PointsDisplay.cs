using UnityEngine;
using TMPro;

/// <summary>
/// A score pop-up that rises and fades where points were won or lost. On Enigma levels the same
/// object is the counter beside a group of equal hand pieces.
/// </summary>
public class PointsDisplay
{
	public const float FADE_TIME = 1f;
	public const float RISE_SPEED = 1f;

	/// <summary>
	/// Where a counter sits beside its hand piece, in GameRoot-local units.
	/// </summary>
	public static Vector3 COUNTER_OFFSET = new Vector3(1.2f, -1f, -1f);

	public GameObject pointsRoot;
	/// <summary>
	/// World position of an Enigma counter when the hand is fully shown.
	/// </summary>
	public Vector3 pointsStart;

	private TextMeshPro pointsText;
	private Color pointsColor;
	private bool fading;
	private float fadeTime;

	public PointsDisplay()
	{
		pointsRoot = ToolkitUtils.CreateGameObject("PointsDisplay", GameRoot.Instance.transform);
		pointsText = ToolkitUtils.CreateCenteredTextMeshPro(pointsRoot.transform, "");
		pointsText.transform.localScale = 1.5f * Texting.SCALE;
		ToolkitUtils.ChangeLayer(pointsRoot, PuzzleInlay.GAME_LAYER);
		pointsRoot.SetActive(false);
	}

	public void FadePoints(Vector3 worldPos, int points)
	{
		pointsText.text = (points < 0 ? "" : "+") + points;
		pointsColor = points < 0 ? Color.red : Color.white;
		pointsText.color = pointsColor;
		pointsRoot.transform.position = worldPos;
		fadeTime = 0;
		fading = true;
		pointsRoot.SetActive(true);
	}

	public void UpdatePoints(float dt)
	{
		if (fading)
		{
			fadeTime += dt;
			pointsRoot.transform.position += RISE_SPEED * dt * Vector3.up;
			Color color = pointsColor;
			color.a = 1f - fadeTime / FADE_TIME;
			pointsText.color = color;
			if (fadeTime >= FADE_TIME) HidePoints();
		}
	}

	public void HidePoints()
	{
		fading = false;
		pointsRoot.SetActive(false);
	}

	/// <summary>
	/// Places the counter beside the hand piece and shows count.
	/// </summary>
	public void FollowPoints(GameObject target, int count)
	{
		fading = false;
		pointsStart = target.transform.position + GameRoot.ROOT_SCALE * COUNTER_OFFSET;
		pointsRoot.transform.position = pointsStart;
		SetValue(count);
		pointsRoot.SetActive(true);
	}

	public void SetValue(int count)
	{
		pointsText.text = "x" + count;
		pointsText.color = Color.white;
	}

	public void SetEmptyValue()
	{
		pointsText.text = "x0";
		pointsText.color = new Color(0.5f, 0.5f, 0.5f);
	}
}
