/*
 * Builds a one-unit quad centered on the origin in the XY plane, made of two triangles with six
 * unshared vertices and UVs covering 0 to 1, on a new "QuadPoly" object. The material is looked up
 * by name through ToolkitUtils.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The factory of simple polygons
/// </summary>
public class PolyCreator {
    /// <summary>
    /// creates centered quad poly mesh
    /// </summary>
    public static GameObject CreateQuadPoly(string material) {
        List<Vector3>vert=new List<Vector3>();
        List<Vector2>uv=new List<Vector2>();
        List<int>tri=new List<int>();
        // Both triangles wind clockwise as seen from negative z, which Unity treats as the front,
        // so the quad is visible from that side.
        vert.Add(new Vector3(-0.5f,-0.5f,0));
        vert.Add(new Vector3(-0.5f,0.5f,0));
        vert.Add(new Vector3(0.5f,0.5f,0));
        vert.Add(new Vector3(-0.5f,-0.5f,0));
        vert.Add(new Vector3(0.5f,0.5f,0));
        vert.Add(new Vector3(0.5f,-0.5f,0));
        tri.AddRange(new int[] {0,1,2,3,4,5});
        uv.Add(new Vector2(0,0));
        uv.Add(new Vector2(0,1));
        uv.Add(new Vector2(1,1));
        uv.Add(new Vector2(0,0));
        uv.Add(new Vector2(1,1));
        uv.Add(new Vector2(1,0));
        GameObject obj=new GameObject("QuadPoly");
        MeshFilter mf=obj.AddComponent<MeshFilter>();
        MeshRenderer mr=obj.AddComponent<MeshRenderer>();
        mr.sharedMaterial=ToolkitUtils.GetResourceMaterial(material);
        Mesh mesh=new Mesh();
        mf.mesh=mesh;
        mesh.vertices=vert.ToArray();
        mesh.uv=uv.ToArray();
        mesh.triangles=tri.ToArray();
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        return obj;
    }
}
