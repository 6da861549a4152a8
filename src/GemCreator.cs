/*
 * Builds Unity meshes for gem pieces from vertex lists that are already in triangle order, with
 * UVs projected from a shared bounding box. CountMinMax writes the x/y bounds of a list into the
 * static MIN and MAX, and both GetPolyUv overloads read them, so the bounds must be counted on the
 * right list before any UV is taken. CreateGemMesh gives every corner its own vertex and its own
 * triangle index, and gives each border edge its own atlas cell. CreateBackMesh builds a flat
 * piece whose UVs come either from an atlas cell or from the shape's geometry.
 */
using UnityEngine;
using System.Collections.Generic;

public class GemCreator {

	public enum CreatorFlag {TRI_BACK=0,TRI_BACK_PIECES,TRI_BACK_LOCKED,TRI_TAB,GRAY,BRONZE,SILVER,GOLD,RED,BURN };
	
	/// <summary>
	/// Bounding box read by both GetPolyUv overloads; it holds whatever the most recent CountMinMax
	/// call stored, across all callers.
	/// </summary>
	public static Vector2 MIN;
	public static Vector2 MAX;
	
	/// <summary>
	/// Normalizes x and y to 0..1 within MIN/MAX, and z is left at 0; a box of zero width or height
	/// makes the division non-finite.
	/// </summary>
	public static Vector3 GetPolyUv(Vector3 localPos){
			return new Vector3((localPos.x-MIN.x)/(MAX.x-MIN.x), 
		                         (localPos.y-MIN.y)/(MAX.y-MIN.y));
		}
		/// <summary>
		/// Maps a point into one cell of a 4x4 texture atlas. The cell is filled to 90 percent and
		/// offset by 0.0125, which leaves a margin around it. For example, cell 5 gives column 1,
		/// row 1, so u and v both run from 0.2625 to 0.4875.
		/// </summary>
		public static Vector3 GetPolyUv(Vector3 localPos,int cell){
			int widthCount = 4;
			int heightCount = 4;
			Vector3 uv = new Vector3((localPos.x-MIN.x)/(MAX.x-MIN.x), 
		                         (localPos.y-MIN.y)/(MAX.y-MIN.y));
			float stepWidth = 1.0f/widthCount;
			float stepHeight = 1.0f/heightCount;
			uv.x /= widthCount;
			uv.y /= heightCount;
			uv.x *= 0.9f;
			uv.y *= 0.9f;
			// cell % 4 picks the column and cell / 4 picks the row, so cells 0 to 15 fill the
			// atlas and cell 16 or higher lands above v = 1.
			uv.x+=(cell%widthCount)*stepWidth + 0.0125f;
			uv.y+=(cell/widthCount)*stepHeight + 0.0125f;
			return uv;
		}
	/// <summary>
	/// Starts from the opposite extremes and widens to each point; an empty list leaves MIN at
	/// float.MaxValue and MAX at float.MinValue.
	/// </summary>
	public static void CountMinMax(List<Vector3> vertexList){
		MIN = new Vector2(float.MaxValue,float.MaxValue);
		MAX = new Vector2(float.MinValue,float.MinValue);
		for(int i=0;i<vertexList.Count;i++) {
			if(vertexList[i].x < MIN.x)MIN.x = vertexList[i].x;
			if(vertexList[i].x > MAX.x)MAX.x = vertexList[i].x;
			if(vertexList[i].y < MIN.y)MIN.y = vertexList[i].y;
			if(vertexList[i].y > MAX.y)MAX.y = vertexList[i].y;
		}
	}
	
	
	/// <summary>
	/// Front face sits at z = -0.3, the bevel runs from the front border down to the back border at
	/// z = -0.1, and the rim reaches z = 0. Only a MeshFilter is added, so SetGemMaterial supplies
	/// the renderer. backBorderList needs at least as many points as frontBorderList, and
	/// frontList's count must be a multiple of three.
	/// </summary>
	static public GameObject CreateGemMesh(List<Vector3> frontList,List<Vector3> frontBorderList,List<Vector3> backBorderList) {
		List<Vector3> newVertices = new List<Vector3>();
		List<int> newTriangles = new List<int>();
		List<Vector2> newUV = new List<Vector2>();
		
		float depth = 0.3f;
		float bevelDepth = 0.1f;
		
		// Bounds come from the back outline, so UVs for the front face and the bevel are measured
		// in the back outline's box.
		CountMinMax(backBorderList);
		//TRIANGLES ; CENTERS
		for(int i=0;i<frontList.Count;i++) {
			// The front face keeps frontList's order as its triangle order and always uses atlas
			// cell 0.
			newVertices.Add(new Vector3(frontList[i].x,frontList[i].y,-depth));
			newTriangles.Add(newTriangles.Count);
			newUV.Add(GetPolyUv(frontList[i],0));
		}
		// With n border points the bevel uses cells 1..n and the rim uses n+1..2n; for n = 3 that
		// is 1-3, then 4-6.
		int cell = 1;
		for(int i=0;i<frontBorderList.Count;i++) {
			// j wraps to 0 on the last point, so the final edge closes the loop.
			int j = (i + 1) % frontBorderList.Count;//next Index
			
			//FRONT quad 1
			newVertices.Add(new Vector3(frontBorderList[i].x,frontBorderList[i].y,-depth));
			newTriangles.Add(newTriangles.Count);
			newUV.Add(GetPolyUv(frontBorderList[i],cell));
			
			//BACK  quad 1
			newVertices.Add(new Vector3(backBorderList[i].x,backBorderList[i].y,-bevelDepth));
			newTriangles.Add(newTriangles.Count);
			newUV.Add(GetPolyUv(backBorderList[i],cell));
			
			//FRONT quad 2
			newVertices.Add(new Vector3(frontBorderList[j].x,frontBorderList[j].y,-depth));
			newTriangles.Add(newTriangles.Count);
			newUV.Add(GetPolyUv(frontBorderList[j],cell));
			
			// Each bevel edge is two triangles, (front i, back i, front j) and (front j, back i,
			// back j). Shared corners are added again as new vertices.
			newVertices.Add(new Vector3(frontBorderList[j].x,frontBorderList[j].y,-depth));
			newTriangles.Add(newTriangles.Count);
			newUV.Add(GetPolyUv(frontBorderList[j],cell));
			
			//BACK quad 2
			newVertices.Add(new Vector3(backBorderList[i].x,backBorderList[i].y,-bevelDepth));
			newTriangles.Add(newTriangles.Count);
			newUV.Add(GetPolyUv(backBorderList[i],cell));
			
			newVertices.Add(new Vector3(backBorderList[j].x,backBorderList[j].y,-bevelDepth));
			newTriangles.Add(newTriangles.Count);
			newUV.Add(GetPolyUv(backBorderList[j],cell));
			
			cell++;
		}
		// The rim joins z = -bevelDepth down to z = 0 with two triangles per edge, continuing the
		// cell numbering after the bevel.
		for(int i=0;i<backBorderList.Count;i++) {
			int j = (i + 1) % backBorderList.Count;//next Index
			//BORDER
			newVertices.Add(new Vector3(backBorderList[i].x,backBorderList[i].y,-bevelDepth));
			newTriangles.Add(newTriangles.Count);
			newUV.Add(GetPolyUv(backBorderList[i],cell));
			
			newVertices.Add(new Vector3(backBorderList[i].x,backBorderList[i].y,0));
			newTriangles.Add(newTriangles.Count);
			newUV.Add(GetPolyUv(backBorderList[i],cell));
			
			newVertices.Add(new Vector3(backBorderList[j].x,backBorderList[j].y,-bevelDepth));
			newTriangles.Add(newTriangles.Count);
			newUV.Add(GetPolyUv(backBorderList[j],cell));
			
			newVertices.Add(new Vector3(backBorderList[j].x,backBorderList[j].y,-bevelDepth));
			newTriangles.Add(newTriangles.Count);
			newUV.Add(GetPolyUv(backBorderList[j],cell));
			
			newVertices.Add(new Vector3(backBorderList[i].x,backBorderList[i].y,0));
			newTriangles.Add(newTriangles.Count);
			newUV.Add(GetPolyUv(backBorderList[i],cell));
			
			newVertices.Add(new Vector3(backBorderList[j].x,backBorderList[j].y,0));
			newTriangles.Add(newTriangles.Count);
			newUV.Add(GetPolyUv(backBorderList[j],cell));
			cell++;
		}
		
		GameObject gem = new GameObject("GemMesh");
		MeshFilter filter = gem.AddComponent<MeshFilter>();
		
		Mesh mesh = new Mesh();
		filter.mesh = mesh;
		// Vertices are assigned before triangles because Unity checks triangle indices against the
		// current vertex array.
		mesh.vertices = newVertices.ToArray();
		mesh.uv = newUV.ToArray();
		mesh.triangles = newTriangles.ToArray();
		mesh.RecalculateBounds();
		// No vertex is shared between triangles, so each triangle gets its own flat normal and the
		// surface shades as facets.
		mesh.RecalculateNormals();
		return 	gem;	
	}
	/// <summary>
	/// Pairs with CreateGemMesh, which adds no renderer of its own.
	/// </summary>
	public static MeshRenderer SetGemMaterial (GameObject gemObject, Material material) {
		MeshRenderer renderer = gemObject.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = material;
		return renderer;
	}
	
	/// <summary>
	/// Uses the geometry's back UVs; the cell argument of 0 is not read on that path.
	/// </summary>
	static public GameObject CreateBackMesh(List<Vector3> verticesList,Material material,Shape type) {
		return CreateBackMesh(verticesList,material,false,0,type);
	}
	
	/// <summary>
	/// The prize piece takes atlas UVs from its own bounds; Shape.TRI is passed through but only
	/// used when checker is false.
	/// </summary>
	static public GameObject CreatePrizeMesh(List<Vector3> verticesList,int cell) {
		return CreateBackMesh(verticesList,ToolkitUtils.GetResourceMaterial(GemMaterial.GEM_PRIZE),true,cell, Shape.TRI);
	}
	/// <summary>
	/// Vertex i is also triangle index i and, without checker, the index into the geometry's back
	/// UVs.
	/// </summary>
	static public GameObject CreateBackMesh(List<Vector3> verticesList,Material material,bool checker,int cell,Shape type) {
		CountMinMax(verticesList);
		List<Vector2> newUV = new List<Vector2>();
		List<int> newTriangles = new List<int>();
		int i=0;
		while( i < verticesList.Count) {
			newTriangles.Add(i);	
			
			if(checker)
				newUV.Add(GetPolyUv(verticesList [i],cell));
			else 
				newUV.Add(GemGeometry.GetGeometry(type).GetBackUv(i));
			i++;
		}
		
		GameObject gem = new GameObject("GemMesh");
		MeshFilter filter = gem.AddComponent<MeshFilter>();
		MeshRenderer renderer = gem.AddComponent<MeshRenderer>(); 
		renderer.sharedMaterial = material;	
		Mesh mesh = new Mesh();
		filter.mesh = mesh;
		mesh.vertices = verticesList.ToArray();
		mesh.uv = newUV.ToArray();
		mesh.triangles = newTriangles.ToArray();
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
		return 	gem;
	}
	
	/// <summary>
	/// Splits each run of four vertices into the fan (i, i+1, i+2) and (i, i+2, i+3); for 8
	/// vertices the result is 0,1,2,0,2,3,4,5,6,4,6,7.
	/// </summary>
	public static List<int> GetQuadTri(List<Vector3> vertices) {
		List<int> triangles = new List<int>();
		for(int i=0;i<vertices.Count;i+=4) {
			triangles.Add(i);
			triangles.Add(i+1);
			triangles.Add(i+2);			
			triangles.Add(i);			
			triangles.Add(i+2);			
			triangles.Add(i+3);			
		}
		return triangles;
	}
	
	
}
