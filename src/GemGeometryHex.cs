/*
 * Builds mesh geometry for pieces on a hexagonal grid of flat-topped hexagons set in columns, with
 * odd columns raised by half a cell. Cell tables (int[,] indexed row then column, zero meaning
 * empty) drive all of it. The table overloads place a rotated copy of the unit outline or triangle
 * fan at each occupied cell. GetRotationTab resamples a table along diagonals and TrimTable crops
 * the result. PrepareMesh stitches the per-cell outlines into one boundary loop, relying on the
 * table overloads having emitted cells in the same order, 6 outline corners and 12 triangle
 * entries per cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class GemGeometryHex : GemGeometry {

	/// <summary>
	/// Width of a cell from its left corner to its right corner; the side length is half of it,
	/// 0.4.
	/// </summary>
	public static float hex_a = .8f;
	/// <summary>
	/// Height between the flat top and bottom edges, √3 times the side: 0.5·0.8·√3 ≈ 0.693. Static
	/// initialisers run in textual order, so hex_a is already set here.
	/// </summary>
	public static float hex_h = .5f * hex_a * Mathf.Sqrt(3f);

	public GemGeometryHex()
	{
		maxRotations = 6;

		// vertexCount is the per-cell group size that PrepareMesh's index arithmetic depends on.
		vertexCount = 6;

		// Place points are the cell centre followed by six points at radius 0.5, 60° apart,
		// starting straight up; Quaternion.Euler(0,0,θ) rotates about the z axis.
		placePointOffsets.Add(Vector3.zero);
		for (int i = 0; i < 6; i++)
		{
			placePointOffsets.Add(Quaternion.Euler(0, 0, i * 360 / 6) * (new Vector3(0,.5f,0)) );
		}
	}

	public override Vector3 GetCenterPosition(int x, int y, int r)
	{
		// Columns step 0.75·hex_a = 0.6 so neighbours interlock, and odd columns rise half a cell.
		// Example: (3,2) → (1.8, 2·0.693 + 0.346 ≈ 1.732). r does not affect the position.
		return new Vector3(x * hex_a * .75f, y*hex_h + ((x%2 != 0)? hex_h * .5f: 0f), 0f);
	}

	public override Vector3[] GetBackVert()
	{
		// Corners run from lower-left round the left point, over the top and down the right,
		// indices 0–5; PrepareMesh and GetBackUv both rely on this order.
		return new Vector3[] 
		{
			new Vector3(-hex_a * .25f, -hex_h * .5f, 0),
			new Vector3(-hex_a * .5f, 0, 0),
			new Vector3(-hex_a * .25f, hex_h * .5f, 0),
			new Vector3(hex_a * .25f, hex_h * .5f, 0),
			new Vector3(hex_a * .5f, 0, 0),
			new Vector3(hex_a * .25f, -hex_h * .5f, 0)
		};
	}
	public override Vector3[] GetBackPoly()
	{
		// Four triangles fanned from corner 0: (0,1,2), (0,2,3), (0,3,5), (5,3,4), twelve entries
		// that PrepareMesh and GetBackUv map back to corners by position.
		return new Vector3[]
		{
			new Vector3(-hex_a * .25f, -hex_h * .5f, 0),
			new Vector3(-hex_a * .5f, 0, 0),
			new Vector3(-hex_a * .25f, hex_h * .5f, 0),
			
			new Vector3(-hex_a * .25f, -hex_h * .5f, 0),
			new Vector3(-hex_a * .25f, hex_h * .5f, 0),
			new Vector3(hex_a * .25f, hex_h * .5f, 0),
			
			new Vector3(-hex_a * .25f, -hex_h * .5f, 0),
			new Vector3(hex_a * .25f, hex_h * .5f, 0),
			new Vector3(hex_a * .25f, -hex_h * .5f, 0),
			
			new Vector3(hex_a * .25f, -hex_h * .5f, 0),
			new Vector3(hex_a * .25f, hex_h * .5f, 0),
			new Vector3(hex_a * .5f, 0, 0)
		};
	}

	public override Vector3[] GetFrontVert()
	{
		// The front outline is the back outline shrunk to half size about the cell centre.
		float k = .5f;
		Vector3[] clone = GetBackVert();
		Vector3[] res = new Vector3[clone.Length];

		for (int i = 0; i < clone.Length; i++)
			res[i] = k * clone[i];

		return res;
	}
	public override Vector3[] GetFrontPoly()
	{
		float k = .5f;
		Vector3[] clone = GetBackPoly();
		Vector3[] res = new Vector3[clone.Length];
		
		for (int i = 0; i < clone.Length; i++)
			res[i] = k * clone[i];
		
		return res;
	}

	public override List<Vector3> GetBackVert(int[,] table)
	{
		List<Vector3> verts = new List<Vector3>();
		// Columns are scanned outermost, so cells are emitted column by column with rows
		// increasing, each appending six corners.
		for (int cx = 0; cx < table.GetLength(1); cx++)
		{
			for (int cy = 0; cy < table.GetLength(0); cy++)
			{
				if(table[cy,cx]!=0)
				{
					// The cell value picks the angle passed to RotateByAngle: 1 gives 0°, 2 gives
					// 180°. The copy is then moved to the cell centre.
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
		// Same walk with twelve entries per cell, so cell n's triangle entries sit at 12n to
		// 12n+11.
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
	/// Adds the cell centre to each vector in place and returns the same array.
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
		// Fixed 20×20 scratch grids: the source must be small enough that every dx and dy stays
		// below 20. Starting at row 10 leaves room for columns to move up or down.
		int[,] tabRes = new int[20,20];
		int[,] tilesRes = new int[20,20];

		int shiftX = 0;
		int shiftY = 10;
		
		bool done = false;
		int step = 0;

		while (!done)
		{

			// Each step fills output column dx = step; the source row drops by one every two
			// columns, following the half-row offset of odd columns. Example, step 2: px 0, 1, 2
			// read source rows 2, 1, 1 into output rows 11, 10, 9.
			for (int px = 0; px < sourceTab.GetLength(1); px++)
			{
				int dx = shiftX+step;

				int dy = shiftY - px + step/2;

				int py = step - (px + 1)/2 ;

				// Reads outside the source come back as 0, so the grids stay mostly empty until
				// trimmed.
				tabRes[dy,dx] = GetTableCell(sourceTab, py, px);
				tilesRes[dy,dx] = GetTableCell(sourceTiles, py, px);
				
				// Ends once the last source cell has been copied; for H rows and W columns that is
				// step H−1+W/2, using integer division.
				if(px == sourceTab.GetLength(1) - 1 && py == sourceTab.GetLength(0) - 1)
					done = true;

			}
			step++;
		}

		int[][,] res = new int[2][,];

		// Each grid is cropped to its own occupied bounds.
		res[0] = TrimTable(tabRes);
		res[1] = TrimTable(tilesRes);

		return res;
	}
	/// <summary>
	/// Any out-of-range index, negative ones included, returns 0 instead of throwing.
	/// </summary>
	public int GetTableCell(int[,] tab, int py, int px)
	{
		if(px >= 0 && py >= 0 && px < tab.GetLength(1) && py < tab.GetLength(0))
		{
			return tab[py, px];
		}
		return 0;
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
			// k is the corner within the cell and n the cell number; cell n's triangle entries
			// start at top index 12n.
			int k = j%vertexCount;
			int n = j/vertexCount;
			// Each outline corner is linked to every fan entry lying on it: corner 0 appears at
			// entries 0, 3 and 6, and corner 3 at 5, 7 and 10.
			if(k == 0)
			{
				vec.company.Add(topCopy[0 + 6*2*n]);
				vec.company.Add(topCopy[3 + 6 * 2 * n]);
				vec.company.Add(topCopy[6 + 6 * 2 * n]);
			}
			else if(k == 1)
			{
				vec.company.Add(topCopy[1 + 6 * 2 * n]);
			}
			else if(k == 2)
			{
				vec.company.Add(topCopy[2 + 6 * 2 * n]);
				vec.company.Add(topCopy[4 + 6 * 2 * n]);
			}
			else if(k == 3)
			{
				vec.company.Add(topCopy[5 + 6 * 2 * n]);
				vec.company.Add(topCopy[7 + 6 * 2 * n]);
				vec.company.Add(topCopy[10 + 6 * 2 * n]);
			}
			else if(k == 4)
			{
				vec.company.Add(topCopy[11 + 6 * 2 * n]);
			}
			else if(k == 5)
			{
				vec.company.Add(topCopy[8 + 6 * 2 * n]);
				vec.company.Add(topCopy[9 + 6 * 2 * n]);
			}

			frontRes.Add(vec);
		}



		List<VectorWeld> bottomWelded = new List<VectorWeld>();
		List<Vector3> bottomNormal = new List<Vector3>();

		// The first cell's six corners seed the boundary loop. bottomNormal holds back positions
		// and bottomWelded the matching welds, kept in step index for index.
		for (int i = 0; i < vertexCount; i++)
		{
			bottomWelded.Add(frontRes[0]);
			frontRes.RemoveAt(0);
			bottomNormal.Add(back[0]);
			back.RemoveAt(0);
		}

		int passes = 0;
		// Each pass merges at most one cell; the pass limit ends the loop if nothing remaining can
		// join.
		while(back.Count > 0 && passes < 10000)
		{
			passes++;

			int sharedCorners = 0;
			// Scans cells in groups of six and stops at the first cell with at least two corners
			// on the loop. Cells touching it less wait for a later pass.
			for (int j = 0; j < back.Count && sharedCorners < 2; j+=vertexCount)
			{
				sharedCorners = 0;
				for (int i = j; i < j+vertexCount; i++)
				{
					if(GemMath.GetWeldable(bottomNormal, back[i]) >= 0)
						sharedCorners++;
				}
	
				// Two to five shared corners merge the cell. Repeated RemoveAt(j) takes its
				// consecutive entries because the list shifts down each time.
				if(sharedCorners >= 2 && sharedCorners <= vertexCount - 1)
				{
					List<Vector3> addToBottomNormal = new List<Vector3>();
					List<VectorWeld> addToBottomWelded = new List<VectorWeld>();

					for (int h = 0; h < vertexCount; h++)
					{
						addToBottomNormal.Add(back[j]);
						back.RemoveAt(j);
						addToBottomWelded.Add(frontRes[j]);
						frontRes.RemoveAt(j);
					}
					bool free = false;
					// The loop runs cyclically and ends only through the break after a merge. The
					// splice starts at the first shared loop vertex reached after an unshared one.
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

								int insertedCount = 0;
								// Walks the cell's other corners in order, wrapping. Unshared
								// corners are spliced in after position i, and the first corner
								// already on the loop closes the splice.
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
										// Loop vertices between the splice and h1 are now
										// enclosed. Each is welded to its matching cell corner and
										// removed, and h1 moves down when a removal precedes it.
										int k = (i+1+insertedCount) % bottomNormal.Count;
										while(k != h1)
										{
											int weldIndex = GemMath.GetWeldable(addToBottomNormal, bottomNormal[k]);
											bottomWelded[k].WeldVectorWeld(addToBottomWelded[weldIndex]);
											bottomNormal.RemoveAt(k);
											bottomWelded.RemoveAt(k);
											if(k < h1)
												h1--;

											// Net effect is k mod the new count, wrapping to 0
											// when the removed vertex was last.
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

		// Hitting the limit only logs; the partial loop is still written out.
		if(passes >= 10000)
			Debug.Log("[ERROR] FAILSAFE SQR");

		// back becomes the loop positions and front each loop weld's GetAverage, in the same
		// order. top is read back from its wrappers, so any change made to them through the welds
		// reaches the caller.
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
		// UVs place the fan corner, scaled by hex_a·1.4 = 1.12, about the texture centre (0.5,
		// 0.5), repeating every 12 entries. Example: i = 13 → corner 1 (−0.4, 0) → (0.052, 0.5). A
		// negative i stays negative after % and falls through to zero.
		float k = hex_a * 1.4f;
		i %= 12;
		if(i == 0 || i == 3 || i == 6)
			return new Vector3(.5f,.5f,0) + k*(new Vector3(-hex_a * .25f, -hex_h * .5f, 0));
		else if(i == 1)
			return new Vector3(.5f,.5f,0) + k*(new Vector3(-hex_a * .5f, 0, 0));
		else if(i == 2 || i == 4)
			return new Vector3(.5f,.5f,0) + k*(new Vector3(-hex_a * .25f, hex_h * .5f, 0));
		else if(i == 5 || i == 7 || i == 10)
			return new Vector3(.5f,.5f,0) + k*(new Vector3(hex_a * .25f, hex_h * .5f, 0));
		else if(i == 11)
			return new Vector3(.5f,.5f,0) + k*(new Vector3(hex_a * .5f, 0, 0));
		else if(i == 8 || i == 9)
			return new Vector3(.5f,.5f,0) + k*(new Vector3(hex_a * .25f, -hex_h * .5f, 0));
		return Vector3.zero;
	}
	public override int GetYShift(int startX, int cx)
	{
		// Returns 1 only for odd startX with even cx. In C# a negative odd startX gives −1 from %,
		// so it returns 0.
		if(startX % 2 == 1 && cx % 2 == 0)
		{
			return 1;
		}
		return 0;
	}
	private int GetYShift(bool shifted, int px)
	{
		// Returns 1 for odd columns, and only when the crop starts at an odd column.
		if(shifted && px%2 == 1)
			return 1;

		return 0;

	}
	public override int[,] TrimTable(int[,] tab)
	{
		int minx = int.MaxValue;
		int miny = int.MaxValue;
		int maxx = int.MinValue;
		int maxy = int.MinValue;

		for (int cx = 0; cx < tab.GetLength(1); cx++)
		{
			for (int cy = 0; cy < tab.GetLength(0); cy++)
			{
				if(tab[cy,cx]!=0)
				{
					if(cx < minx)
						minx = cx;

					if(cx > maxx)
						maxx = cx;
					

				}
			}
		}

		// Cropping an odd number of leading columns flips column parity, so columns raised in
		// GetCenterPosition would lose their half-row offset. Adding one row to the originally odd
		// columns keeps neighbours aligned. Example, minx = 1: a cell at row 2, column 1 moves to
		// column 0, row 3 − miny.
		bool shifted = minx%2 == 1;

		for (int cx = 0; cx < tab.GetLength(1); cx++)
		{
			for (int cy = 0; cy < tab.GetLength(0); cy++)
			{
				if(tab[cy,cx]!=0)
				{
					if(cy + GetYShift(shifted, cx) < miny)
						miny = cy + GetYShift(shifted, cx);

					if(cy + GetYShift(shifted, cx) > maxy)
						maxy = cy + GetYShift(shifted, cx);
				}
			}
		}

		// The size covers only the occupied span, with row bounds measured after that shift.
		int[,] newTab = new int[maxy-miny+1,maxx-minx+1];
		for (int cx = 0; cx < tab.GetLength(1); cx++)
		{
			for (int cy = 0; cy < tab.GetLength(0); cy++)
			{
				if(tab[cy,cx]!=0)
				{
					newTab[cy - miny + GetYShift(shifted,cx),cx - minx] = tab[cy,cx];
				}
			}
		}

		return newTab;
	}
	public override int[,] ExtendTable(int[,] tab)
	{
		// Pads one empty cell on every side: an H×W table becomes (H+2)×(W+2), with its content
		// offset by one row and one column.
		int[,] newTab = new int[tab.GetLength(0) + 2, tab.GetLength(1) + 2];
		for (int cx = 0; cx < tab.GetLength(1); cx++)
		{
			for (int cy = 0; cy < tab.GetLength(0); cy++)
			{
				newTab[cy+1,cx+1] = tab[cy,cx];
			}
		}
		return newTab;
	}

}
