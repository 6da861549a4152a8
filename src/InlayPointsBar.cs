using UnityEngine;

/// <summary>
/// The score bar at the top of the game screen: plates that change at the minimum and medium
/// scores, and a fill that grows with the score and reaches the plates' end at the estimated best.
/// </summary>
public class InlayPointsBar : InlayMesh
{
	/// <summary>
	/// The right cap reaches 0.3 of the bar's width past its end, so a score above the estimate
	/// can fill it too.
	/// </summary>
	public const float MAX_FILL = 1.3f;

	private int maxEst;
	private GameObject fill;

	public InlayPointsBar(int minScore, int medScore, int maxEst)
	{
		RootObject.name = "InlayPointsBar";
		this.maxEst = maxEst;

		float minIv = (float)minScore / maxEst;
		float medIv = (float)medScore / maxEst;
		AddPart(PointsBarCreator.CreatePointsLeft(minIv), 0f);
		AddPart(PointsBarCreator.CreatePointsCenter(minIv, medIv, 1), 0f);
		AddPart(PointsBarCreator.CreatePointsCenter(medIv, 1f, 2), 0f);
		AddPart(PointsBarCreator.CreatePointsRight(), 0f);

		// The fill mesh starts at its own x 0, so it is put at the bar's left end.
		fill = PointsBarCreator.CreateGemBar();
		AddPart(fill, -0.5f * PointsBarCreator.PSIZE.x);
	}

	public void SetPoints(int score)
	{
		// Lerp keeps the fill between empty and MAX_FILL, e.g. for a score below zero after a burn.
		fill.transform.localScale = Vector3.Lerp(new Vector3(0f, 1f, 1f), new Vector3(MAX_FILL, 1f, 1f),
			(float)score / maxEst / MAX_FILL);
	}

	private void AddPart(GameObject part, float x)
	{
		part.transform.parent = RootObject.transform;
		part.transform.localPosition = new Vector3(x, 0f, 0f);
		part.transform.localScale = Vector3.one;
	}
}
