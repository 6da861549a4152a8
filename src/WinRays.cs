/*
 * Builds, under GameRoot, a hidden root holding two shiny stars in the prize material, each scaled
 * 12 and turned 45 degrees apart about z. ShowWinRays moves the root 2 units along +z from the
 * board's root and shows it. UpdateRays turns it SPEED degrees per second while shown, and
 * HideWinRays hides it again.
 */
using UnityEngine;

/// <summary>
/// Light rays turning behind the board after a won level: two shiny stars, a half arm apart,
/// make eight rays.
/// </summary>
public class WinRays
{
	public const float SPEED = 20f;

	private GameObject raysRoot;
	private float angle;

	public WinRays()
	{
		raysRoot = ToolkitUtils.CreateGameObject("WinRays", GameRoot.Instance.transform);
		Material material = ToolkitUtils.GetResourceMaterial(GemMaterial.GEM_PRIZE);
		for (int i = 0; i < 2; i++)
		{
			GameObject star = CrossCreator.CreateShinyStar(material);
			star.transform.parent = raysRoot.transform;
			star.transform.localPosition = Vector3.zero;
			star.transform.localRotation = Quaternion.Euler(0, 0, i * 45);
			star.transform.localScale = 12f * Vector3.one;
		}
		raysRoot.SetActive(false);
	}

	public void ShowWinRays()
	{
		raysRoot.transform.position = PuzzleInlay.Instance.InlayShape.RootObject.transform.position + 2f * Vector3.forward;
		raysRoot.SetActive(true);
	}

	public void UpdateRays(float dt)
	{
		if (raysRoot.activeSelf)
		{
			// The modulo keeps the angle below 360, and the angle carries over from one show to
			// the next.
			angle = (angle + SPEED * dt) % 360f;
			raysRoot.transform.localRotation = Quaternion.Euler(0, 0, angle);
		}
	}

	public void HideWinRays()
	{
		raysRoot.SetActive(false);
	}
}
