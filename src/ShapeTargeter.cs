using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the board cell under a ray. The ray is taken into the board root's space, where the cells
/// lie flat at z 0, so a scaled or tilted board (Lands) is handled too.
/// </summary>
public class ShapeTargeter
{
	private InlayShape inlayShape;

	public ShapeTargeter(InlayShape inlayShape)
	{
		this.inlayShape = inlayShape;
	}

	/// <summary>
	/// Returns the cell whose outline holds the point where the ray meets the board, or null.
	/// </summary>
	public InlayCoordPoint CheckRayCollision(Ray ray)
	{
		Vector3 point = PlaneHit(inlayShape.RootObject.transform, ray) - inlayShape.Pattern.centerOffset;

		ShapePattern pattern = inlayShape.Pattern;
		for (int y = 0; y < pattern.RotationTable.GetLength(0); y++)
		{
			for (int x = 0; x < pattern.RotationTable.GetLength(1); x++)
			{
				int r = pattern.RotationTable[y, x];
				if (r != 0)
				{
					// The cell outline turned and placed as InlayShape places its back mesh.
					Vector3[] cell = GemMath.RotateByAngle(pattern.geometry.GetBackVert(), 180f * (r - 1));
					cell = pattern.geometry.SetMatrixPos(cell, x, y, r);
					if (GemMath.CollisionCheck(new List<Vector3>(cell), point))
					{
						return new InlayCoordPoint(x, y);
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Where the ray meets the plane z 0 of space, in space's own coordinates.
	/// </summary>
	public static Vector3 PlaneHit(Transform space, Ray ray)
	{
		Vector3 origin = space.InverseTransformPoint(ray.origin);
		Vector3 direction = space.InverseTransformPoint(ray.origin + ray.direction) - origin;
		return origin - (origin.z / direction.z) * direction;
	}
}
