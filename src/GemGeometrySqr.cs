/*
 * Builds mesh geometry for pieces on a square grid, following the same cell-table conventions and
 * call flow as GemGeometryHex. The table overloads emit a rotated, translated unit square per
 * occupied cell, and GetRotationTab turns a table a quarter turn. PrepareMesh merges the per-cell
 * outlines into one boundary loop. Each cell contributes 4 outline corners and 6 triangle entries,
 * and PrepareMesh hard-codes these counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class GemGeometrySqr : GemGeometry {

	/// <summary>
	/// Side length of a cell; cells sit edge to edge at this spacing.
	/// </summary>
	public static float sqr_a = .65f;

	public GemGeometrySqr()
	{
		maxRotations = 4;

		placePointOffsets.Add(Vector3.zero);
		// Place points are the centre plus eight points at radius 0.5, every 45°, starting
		// straight up.
		for (int i = 0; i < 8; i++)
		{
			placePointOffsets.Add(Quaternion.Euler(0, 0, i * 360 / 8) * (new Vector3(0,.5f,0)) );
		}
	}

	public override Vector3 GetCenterPosition(int x, int y, int r)
	{
		// r does not change the position; (2,3) → (1.3, 1.95).
		return new Vector3(x * sqr_a, y * sqr_a, 0f);
	}

	public override Vector3[] GetBackVert()
	{
		// Corners run lower-left, upper-left, upper-right, lower-right; PrepareMesh and GetBackUv
		// depend on this order.
		return new Vector3[] 
		{
			new Vector3(-sqr_a * .5f, -sqr_a * .5f, 0),
			new Vector3(-sqr_a * .5f, sqr_a * .5f, 0),
			new Vector3(sqr_a * .5f, sqr_a * .5f, 0),
			new Vector3(sqr_a * .5f, -sqr_a * .5f, 0)
		};
	}
	public override Vector3[] GetBackPoly()
	{
		// Two triangles (0,1,2) and (0,2,3) over those corners, six entries.
		return new Vector3[]
		{
			new Vector3(-sqr_a * .5f, -sqr_a * .5f, 0),
			new Vector3(-sqr_a * .5f, sqr_a * .5f, 0),
			new Vector3(sqr_a * .5f, sqr_a * .5f, 0),
			
			new Vector3(-sqr_a * .5f, -sqr_a * .5f, 0),
			new Vector3(sqr_a * .5f, sqr_a * .5f, 0),
			new Vector3(sqr_a * .5f, -sqr_a * .5f, 0)
		};
	}

	public override Vector3[] GetFrontVert()
	{
		float k = .5f;
		// A half-size copy of the back square, built directly.
		return new Vector3[] 
		{
			k * new Vector3(-sqr_a * .5f, -sqr_a * .5f, 0),
			k * new Vector3(-sqr_a * .5f, sqr_a * .5f, 0),
			k * new Vector3(sqr_a * .5f, sqr_a * .5f, 0),
			k * new Vector3(sqr_a * .5f, -sqr_a * .5f, 0)
		};
	}
	public override Vector3[] GetFrontPoly()
	{
		float k = .5f;
		return new Vector3[]
		{
			k * new Vector3(-sqr_a * .5f, -sqr_a * .5f, 0),
			k * new Vector3(-sqr_a * .5f, sqr_a * .5f, 0),
			k * new Vector3(sqr_a * .5f, sqr_a * .5f, 0),
			
			k * new Vector3(-sqr_a * .5f, -sqr_a * .5f, 0),
			k * new Vector3(sqr_a * .5f, sqr_a * .5f, 0),
			k * new Vector3(sqr_a * .5f, -sqr_a * .5f, 0)
		};
	}

	public override List<Vector3> GetBackVert(int[,] table)
	{
		List<Vector3> verts = new List<Vector3>();
		// Cells are emitted column by column, rows increasing; PrepareMesh needs front and top in
		// this same cell order.
		for (int cx = 0; cx < table.GetLength(1); cx++)
		{
			for (int cy = 0; cy < table.GetLength(0); cy++)
			{
				if(table[cy,cx]!=0)
				{
					// Cell value 1 passes 0° and value 2 passes 180°.
					Vector3[] rotClone = GemMath.RotateByAngle(GetBackVert(), 180*(table[cy,cx]-1));
					verts.AddRange(SetMatrixPos(rotClone, cx, cy, table[cy,cx]));
				}
			}
		}
		return verts;
	}
	public override List<Vector3> GetBackPoly(int[,] table)
	{
		List<Vector3> verts = new List<Vector3>();
		for (int cx = 0; cx < table.GetLength(1); cx++)
		{
			for (int cy = 0; cy < table.GetLength(0); cy++)
			{
				if(table[cy,cx]!=0)
				{
					Vector3[] rotClone = GemMath.RotateByAngle(GetBackPoly(), 180*(table[cy,cx]-1));
					verts.AddRange(SetMatrixPos(rotClone, cx, cy, table[cy,cx]));
				}
			}
		}
		return verts;
	}

	public override List<Vector3> GetFrontVert(int[,] table)
	{
		List<Vector3> verts = new List<Vector3>();
		for (int cx = 0; cx < table.GetLength(1); cx++)
		{
			for (int cy = 0; cy < table.GetLength(0); cy++)
			{
				if(table[cy,cx]!=0)
				{
					Vector3[] rotClone = GemMath.RotateByAngle(GetFrontVert(), 180*(table[cy,cx]-1));
					verts.AddRange(SetMatrixPos(rotClone, cx, cy, table[cy,cx]));
				}
			}
		}
		return verts;
	}
	public override List<Vector3> GetFrontPoly(int[,] table)
	{
		List<Vector3> verts = new List<Vector3>();
		for (int cx = 0; cx < table.GetLength(1); cx++)
		{
			for (int cy = 0; cy < table.GetLength(0); cy++)
			{
				if(table[cy,cx]!=0)
				{
					Vector3[] rotClone = GemMath.RotateByAngle(GetFrontPoly(), 180*(table[cy,cx]-1));
					verts.AddRange(SetMatrixPos(rotClone, cx, cy, table[cy,cx]));
				}
			}
		}
		return verts;
	}

	/// <summary>
	/// Shifts the given array in place and returns it.
	/// </summary>
	public override Vector3[] SetMatrixPos(Vector3[] vectors, int x, int y, int r)
	{
		for (int i = 0; i < vectors.Length; i++)
		{
			vectors[i] += GetCenterPosition(x,y,r);
		}
		return vectors;
	}


	public override int[][,] GetRotationTab(int[,] sourceTab, int[,] sourceTiles)
	{
		// Dimensions are swapped: an H×W source gives a W×H result.
		int[,] tabRes = new int[sourceTab.GetLength(1),sourceTab.GetLength(0)];
		int[,] tilesRes = new int[sourceTab.GetLength(1),sourceTab.GetLength(0)];


		for (int cx = 0; cx < sourceTab.GetLength(1); cx++)
		{
			for (int cy = 0; cy < sourceTab.GetLength(0); cy++)
			{
				// Source column cx becomes output row W−1−cx and source row cy becomes output
				// column cy. That is a clockwise quarter turn in GetCenterPosition's x-right, y-up
				// layout. Example with W = 3: source (row 1, col 0) lands at (row 2, col 1).
				tabRes[sourceTab.GetLength(1) - cx - 1,cy] = sourceTab[cy,cx];
				tilesRes[sourceTab.GetLength(1) - cx - 1,cy] = sourceTiles[cy,cx];
			}
		}

		int[][,] res = new int[2][,];
		res[0] = tabRes;
		res[1] = tilesRes;

		return res;
	}

	public override void PrepareMesh(List<Vector3> top, List<Vector3> front, List<Vector3> back)
	{
		List<VectorWeld> frontRes = new List<VectorWeld>();
		List<VectorObj> topCopy = new List<VectorObj>();

		for (int i = 0; i < top.Count; i++)
		{
			topCopy.Add(new VectorObj(top[i]));
		}

		for (int j = 0; j < front.Count; j++)
		{
			VectorWeld vec = new VectorWeld(front[j]);
			// Corner k of cell n links to the triangle entries on it, offset by 6n: corner 0 → 0
			// and 3, 1 → 1, 2 → 2 and 4, 3 → 5.
			int k = j%4;
			int n = j/4;
			if(k == 0)
			{
				vec.company.Add(topCopy[0 + 6*n]);
				vec.company.Add(topCopy[3 + 6*n]);
			}
			else if(k == 1)
			{
				vec.company.Add(topCopy[1 + 6*n]);
			}
			else if(k == 2)
			{
				vec.company.Add(topCopy[2 + 6*n]);
				vec.company.Add(topCopy[4 + 6*n]);
			}
			else if(k == 3)
			{
				vec.company.Add(topCopy[5 + 6*n]);
			}

			frontRes.Add(vec);
		}


		List<VectorWeld> bottomWelded = new List<VectorWeld>();
		List<Vector3> bottomNormal = new List<Vector3>();

		// The first cell's four corners start the loop.
		for (int i = 0; i < 4; i++)
		{
			bottomWelded.Add(frontRes[0]);
			frontRes.RemoveAt(0);
			bottomNormal.Add(back[0]);
			back.RemoveAt(0);
		}

		int passes = 0;
		while(back.Count > 0 && passes < 10000)
		{
			passes++;


			int sharedCorners = 0;
			// Stops at the first cell with two or more corners already on the loop.
			for (int j = 0; j < back.Count && sharedCorners < 2; j+=4)
			{
				sharedCorners = 0;
				for (int i = j; i < j+4; i++)
				{
					if(GemMath.GetWeldable(bottomNormal, back[i]) >= 0)
						sharedCorners++;
				}
	
				// Two or three shared corners merge the cell; a cell with all four shared is not
				// merged.
				if(sharedCorners == 2 || sharedCorners == 3)
				{

					List<Vector3> addToBottomNormal = new List<Vector3>();
					List<VectorWeld> addToBottomWelded = new List<VectorWeld>();

					for (int h = 0; h < 4; h++)
					{
						addToBottomNormal.Add(back[j]);
						back.RemoveAt(j);
						addToBottomWelded.Add(frontRes[j]);
						frontRes.RemoveAt(j);
					}
					bool free = false; // if there was a free point ahead of weldable
					// Example: A at (0,0) seeds the loop and B sits at (1,0). A0 and A1 are
					// unshared and A2 matches B1, so they are welded. B2 and B3 are inserted after
					// A2, then B0 matches A3, now at index 5. Since k = 5 = h1 nothing is removed,
					// leaving A0, A1, A2, B2, B3, A3.
					for (int i = 0; i < bottomNormal.Count * 2; i = (i+1) % bottomNormal.Count)
					{
						int ind = GemMath.GetWeldable(addToBottomNormal, bottomNormal[i]);
						if(ind < 0)
							free = true;

						if(ind >= 0)
						{
							if(free)
							{
								bottomWelded[i].WeldVectorWeld(addToBottomWelded[ind]);

								// Adding all the "addN" that are free
								// 1 - check if is it in normal
								// 	a - if it is not in normal, add to normal, welded, and count as inserted
								//  b - if it is - weld vector of addW with existing w and delete all stuff from i to index
								int insertedCount = 0;
								for (int h = ind + 1; h < ind + addToBottomNormal.Count; h++)
								{
									int h1 = GemMath.GetWeldable(bottomNormal, addToBottomNormal[h%addToBottomNormal.Count]);
									if(h1 < 0)
									{
										bottomNormal.Insert(i+1+insertedCount, addToBottomNormal[h%addToBottomNormal.Count]);
										bottomWelded.Insert(i+1+insertedCount, addToBottomWelded[h%addToBottomNormal.Count]);
										insertedCount++;
									}
									else
									{
										bottomWelded[h1].WeldVectorWeld(addToBottomWelded[h%addToBottomNormal.Count]);

										int k = (i+1+insertedCount) % bottomNormal.Count;
										// Loop vertices from the splice point up to h1 are now
										// enclosed by the new cell; each is welded to its matching
										// corner and dropped.
										while(k != h1)
										{
											int weldIndex = GemMath.GetWeldable(addToBottomNormal, bottomNormal[k]);

											bottomWelded[k].WeldVectorWeld(addToBottomWelded[weldIndex]);
											bottomNormal.RemoveAt(k);
											bottomWelded.RemoveAt(k);

											if(k < h1)
												h1--;

											// Because RemoveAt shifts the next vertex into k,
											// stepping back then forward keeps k in place, now
											// wrapped to the shorter loop.
											k--;
											k = (k+1)%bottomNormal.Count;
										}
										break;
									}

								}
								break;
							}
						}

					}
				}
			}
		}

		// The message is logged, but the partially built loop is still returned.
		if(passes >= 10000)
			Debug.Log("[ERROR] FAILSAFE SQR");


		// back ends as the loop positions and front as each loop weld's GetAverage, index for
		// index. top is copied back from its wrappers.
		front.Clear();
		for (int i = 0; i < bottomWelded.Count; i++)
		{
			front.Add(bottomWelded[i].GetAverage());
		}

		for (int l = 0; l < top.Count; l++)
			top[l] = topCopy[l].vector;

		back.Clear();
		back.AddRange(bottomNormal);
	}
	public override Vector3 GetBackUv(int i)
	{	
		// UVs put the square's corners at 0.5 ± 0.385 (k/2), following the six triangle entries. i
		// = 0 maps to (0.115, 0.115), and i = 8 maps like i = 2 to (0.885, 0.885).
		float k = .77f;
		i %= 6;
		if(i == 0)
			return new Vector3(.5f-k*.5f,.5f - k*.5f,0);
		else if(i == 1)
			return new Vector3(.5f-k*.5f,.5f + k*.5f,0);
		else if(i == 2)
			return new Vector3(.5f+k*.5f,.5f + k*.5f,0);
		else if(i == 3)
			return new Vector3(.5f-k*.5f,.5f - k*.5f,0);
		else if(i == 4)
			return new Vector3(.5f+k*.5f,.5f + k*.5f,0);
		else if(i == 5)
			return new Vector3(.5f+k*.5f,.5f - k*.5f,0);
		return Vector3.zero;
	}
}
