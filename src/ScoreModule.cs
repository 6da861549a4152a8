using UnityEngine;

/// <summary>
/// A book's scoring: a placed piece earns its points, and each level's thresholds come from the
/// best score its pieces can reach (MaxEst).
/// </summary>
public class ScoreModule
{
	public void EstimateMax(ShapesOrganizer organizer)
	{
		for (int i = 0; i < organizer.Levels.Count; i++)
		{
			organizer.Levels[i].MaxEst = EstimateMax(organizer, organizer.Levels[i]);
		}
	}

	/// <summary>
	/// The board filled with the level's piece that pays most per cell: 9 cells and 30 points for
	/// a three-cell piece give 90.
	/// </summary>
	public virtual int EstimateMax(ShapesOrganizer organizer, ShapePattern shapePattern)
	{
		int best = 0;
		for (int i = 0; i < shapePattern.AvailablePieces.Length; i++)
		{
			PiecePattern piece = organizer.GetPieceData(shapePattern.AvailablePieces[i]);
			int estimate = shapePattern.TileCount * piece.points / piece.TileCount;
			if (estimate > best) best = estimate;
		}
		return best;
	}

	public virtual int CountPlaceScore(InlayShape inlayShape, InlayPiece inlayPiece)
	{
		return inlayPiece.Pattern.points;
	}

	// Thresholds: success and 1 star from 60% of maxEst, 2 stars from 80%, gold and 3 stars at maxEst.
	public int GetMinScore(int maxEst)
	{
		return maxEst * 6 / 10;
	}

	public int GetMedScore(int maxEst)
	{
		return maxEst * 8 / 10;
	}

	public bool IsSuccess(InlayShape inlayShape, int score)
	{
		return inlayShape.CountEmpty() == 0 && score >= GetMinScore(inlayShape.Pattern.MaxEst);
	}

	public bool IsGold(InlayShape inlayShape, int score)
	{
		return score >= inlayShape.Pattern.MaxEst;
	}

	public int GetStars(InlayShape inlayShape, int score)
	{
		return GetStars(inlayShape.Pattern, score);
	}

	/// <summary>
	/// 0 for no score, so the level list draws the level as unplayed.
	/// </summary>
	public int GetStars(ShapePattern shapePattern, int score)
	{
		if (score <= 0) return 0;
		if (score >= shapePattern.MaxEst) return 3;
		if (score >= GetMedScore(shapePattern.MaxEst)) return 2;
		return 1;
	}
}
