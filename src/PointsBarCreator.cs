/*
 * Builds Unity GameObjects that carry procedural meshes for a points bar: a standalone bevelled
 * strip (CreateGemBar) and three frame pieces (left, center, right) that share one centered
 * coordinate frame. Each method writes the static GemCreator.MIN and GemCreator.MAX bounds, lists
 * the vertices one face at a time in groups of four corners, and gets triangles from
 * GemCreator.GetQuadTri. It then gets UVs from GemCreator.GetPolyUv with a frame index and wraps
 * the arrays in a new Mesh on a new "GemPoints" object. MIN and MAX are shared static state, so
 * each method sets its own values before computing UVs and leaves them set afterwards. Every size
 * is derived from PSIZE.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The factory of GemPointBar meshes
/// </summary>
public class PointsBarCreator {

    /// <summary>
    /// Every vertex below is computed from these four numbers, so editing one rescales all four
    /// meshes. With w=0.1 the bevel steps sit 0.1, 0.2 and 0.3 inside the top and bottom edges at
    /// y=±0.45. The field is public and writable, so a change affects only meshes built afterwards.
    /// </summary>
    public static Vector4 PSIZE=new Vector4(4, 0.9f, 0.2f, 0.1f); // width,height,depth,borderWidth
    
    /// <summary>
    /// GetPolyUv frame index given to the first four vertices of the left, center and right pieces,
    /// which form the recessed back face; their other faces use frame 0, 3 or sel.
    /// </summary>
    private static int BACK=14;
    
    
    /// <summary>
    /// creates GemPointsBar mesh
    /// </summary>
    public static GameObject CreateGemBar() {
        // The bar's x runs from 0 to PSIZE.x rather than being centered, so MIN=(0,-0.45) and
        // MAX=(4+0.2+1.2=5.4, 0.45); these must be set before the GetPolyUv loop below reads them.
        GemCreator.MIN=new Vector2(0,-0.5f*PSIZE.y);
        GemCreator.MAX=new Vector2(PSIZE.x+2*PSIZE.w+0.3f*PSIZE.x,0.5f*PSIZE.y);
        // ^ min and max vertex positions
        List<Vector3>vert=new List<Vector3>();
        List<Vector2>uv=new List<Vector2>();
        List<int>tri=new List<int>();

        // The strip spans x=0 to x=4.
        float minIv=0;
        float maxIv=PSIZE.x;
        // Five faces: the front face at z=-0.2 between y=-0.15 and 0.15, a top bevel rising to
        // y=0.25 at z=-0.1, the matching bottom bevel, then an end cap at x=0 and another at x=4.
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+3*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-3*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-3*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+3*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-3*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,-0.5f*PSIZE.z));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-2*PSIZE.w,-0.5f*PSIZE.z));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-3*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,-0.5f*PSIZE.z));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+3*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+3*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+2*PSIZE.w,-0.5f*PSIZE.z));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,-0.5f*PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,-0.5f*PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-3*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+3*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+2*PSIZE.w,-0.5f*PSIZE.z));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+3*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-3*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-2*PSIZE.w,-0.5f*PSIZE.z));
        // Each face is added as four consecutive corners, so the list length stays a multiple of
        // four (20 here); vertices should be added or removed only in whole groups.
        tri=GemCreator.GetQuadTri(vert);
        int i;
        // All bar vertices use frame 0, mapped through the MIN and MAX set above.
        for (i=0;i<vert.Count;i++) {
            uv.Add(GemCreator.GetPolyUv(vert[i],0));
        }

        // Each call creates a new object and a new Mesh, so nothing is shared between bars.
        GameObject obj=new GameObject("GemPoints");
        MeshFilter mf=obj.AddComponent<MeshFilter>();
        MeshRenderer mr=obj.AddComponent<MeshRenderer>();
        mr.sharedMaterial=ToolkitUtils.GetResourceMaterial(GemMaterial.GEM_POINTS);
        Vector3[] vertMesh=vert.ToArray();
        Vector2[] uvMesh=uv.ToArray();
        int[] triMesh=tri.ToArray();
        Mesh mesh=new Mesh();
        mf.mesh=mesh;
        // Vertices are assigned before triangles because Unity rejects triangle indices beyond the
        // current vertex count.
        mesh.vertices=vertMesh;
        mesh.uv=uvMesh;
        mesh.triangles=triMesh;
        // Normals are computed after the triangles are set; faces share no vertex indices, so each
        // face keeps its own flat normal and the bevel edges stay hard.
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        return obj;
    }

    /// <summary>
    /// creates points left mesh
    /// </summary>
    /// <param name="minIv">intersection vertex</param>
    public static GameObject CreatePointsLeft(float minIv) {
        // Left, center and right use identical MIN=(-2.2,-0.45) and MAX=(3.4,0.45), so their UVs
        // come from the same frame when the pieces sit side by side.
        GemCreator.MIN=new Vector2(-0.5f*PSIZE.x-2*PSIZE.w,-0.5f*PSIZE.y);
        GemCreator.MAX=new Vector2(0.5f*PSIZE.x+2*PSIZE.w+0.3f*PSIZE.x,0.5f*PSIZE.y);
        // ^ min and max vertex positions
        List<Vector3>vert=new List<Vector3>();
        List<Vector2>uv=new List<Vector2>();
        List<int>tri=new List<int>();

        // The argument is a fraction of PSIZE.x counted from the left end: 0 gives x=-2, 0.5 gives
        // 0, 1 gives 2. maxIv is fixed at the left edge, x=-2, so despite the names the back face
        // runs from maxIv rightwards to minIv.
        minIv=-0.5f*PSIZE.x+minIv*PSIZE.x;
        float maxIv=-0.5f*PSIZE.x;
        // Back face at z=0 between y=-0.25 and 0.25; as the first four vertices it gets the BACK
        // frame.
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+2*PSIZE.w,0));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-2*PSIZE.w,0));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,0));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,0));
        // Left border, three faces: the outer bevel from x=-2.2 at z=0 to x=-2.1 at z=-0.2, the
        // front strip from -2.1 to -2, then the inner wall at x=-2 stepping back to z=0.
        vert.Add(new Vector3(maxIv-2*PSIZE.w,-0.5f*PSIZE.y,0));
        vert.Add(new Vector3(maxIv-2*PSIZE.w,0.5f*PSIZE.y,0));
        vert.Add(new Vector3(maxIv-PSIZE.w,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv-PSIZE.w,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv-PSIZE.w,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv-PSIZE.w,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-2*PSIZE.w,0));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+2*PSIZE.w,0));
        vert.Add(new Vector3(maxIv-2*PSIZE.w,0.5f*PSIZE.y,0));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y,0));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv-PSIZE.w,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv-PSIZE.w,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,0));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-2*PSIZE.w,0));
        vert.Add(new Vector3(maxIv-2*PSIZE.w,-0.5f*PSIZE.y,0));
        vert.Add(new Vector3(maxIv-PSIZE.w,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y,0));
        vert.Add(new Vector3(maxIv-PSIZE.w,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+2*PSIZE.w,0));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,0));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        // 40 vertices make ten faces.
        tri=GemCreator.GetQuadTri(vert);
        int i;
        for (i=0;i<vert.Count;i++) {
            // Only the back face uses BACK; the border faces use frame 0.
            if (i<4) {
                uv.Add(GemCreator.GetPolyUv(vert[i],BACK));
            } else {
                uv.Add(GemCreator.GetPolyUv(vert[i],0));
            }
        }

        GameObject obj=new GameObject("GemPoints");
        MeshFilter mf=obj.AddComponent<MeshFilter>();
        MeshRenderer mr=obj.AddComponent<MeshRenderer>();
        // Left, center and right use GEM_PRIZE, while the bar uses GEM_POINTS.
        mr.sharedMaterial=ToolkitUtils.GetResourceMaterial(GemMaterial.GEM_PRIZE);
        Vector3[] vertMesh=vert.ToArray();
        Vector2[] uvMesh=uv.ToArray();
        int[] triMesh=tri.ToArray();
        Mesh mesh=new Mesh();
        mf.mesh=mesh;
        mesh.vertices=vertMesh;
        mesh.uv=uvMesh;
        mesh.triangles=triMesh;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        return obj;
    }

    /// <summary>
    /// creates the right side mesh
    /// </summary>
    public static GameObject CreatePointsRight() {
        GemCreator.MIN=new Vector2(-0.5f*PSIZE.x-2*PSIZE.w,-0.5f*PSIZE.y);
        GemCreator.MAX=new Vector2(0.5f*PSIZE.x+2*PSIZE.w+0.3f*PSIZE.x,0.5f*PSIZE.y);
        // ^ min and max vertex positions
        List<Vector3>vert=new List<Vector3>();
        List<Vector2>uv=new List<Vector2>();
        List<int>tri=new List<int>();

        // Not parameterized: the back face runs from x=2 (maxIv) to x=0.5*4+0.3*4=3.2 (minIv), and
        // the outer bevel reaches 3.4, equal to MAX.x.
        float minIv=0.5f*PSIZE.x+0.3f*PSIZE.x;
        float maxIv=0.5f*PSIZE.x;
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+2*PSIZE.w,0));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-2*PSIZE.w,0));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,0));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,0));
        // Right border, mirroring the left one: outer bevel from x=3.3 at z=-0.2 to 3.4 at z=0,
        // front strip from 3.2 to 3.3, inner wall at x=3.2.
        vert.Add(new Vector3(minIv+PSIZE.w,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv+PSIZE.w,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv+2*PSIZE.w,0.5f*PSIZE.y,0));
        vert.Add(new Vector3(minIv+2*PSIZE.w,-0.5f*PSIZE.y,0));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv+PSIZE.w,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv+PSIZE.w,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,0));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,0));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        // Top and bottom runs span x=2 to 3.4, each made of a bevel, a front strip and an inner
        // wall.
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y,0));
        vert.Add(new Vector3(minIv+2*PSIZE.w,0.5f*PSIZE.y,0));
        vert.Add(new Vector3(minIv+PSIZE.w,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv+PSIZE.w,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-2*PSIZE.w,0));
        vert.Add(new Vector3(maxIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,0));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y,0));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv+PSIZE.w,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv+2*PSIZE.w,-0.5f*PSIZE.y,0));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv+PSIZE.w,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(maxIv,-0.5f*PSIZE.y+2*PSIZE.w,0));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,0));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        tri=GemCreator.GetQuadTri(vert);
        int i;
        for (i=0;i<vert.Count;i++) {
            // Border faces of the right piece use frame 3.
            if (i<4) {
                uv.Add(GemCreator.GetPolyUv(vert[i],BACK));
            } else {
                uv.Add(GemCreator.GetPolyUv(vert[i],3));
            }
        }

        GameObject obj=new GameObject("GemPoints");
        MeshFilter mf=obj.AddComponent<MeshFilter>();
        MeshRenderer mr=obj.AddComponent<MeshRenderer>();
        mr.sharedMaterial=ToolkitUtils.GetResourceMaterial(GemMaterial.GEM_PRIZE);
        Vector3[] vertMesh=vert.ToArray();
        Vector2[] uvMesh=uv.ToArray();
        int[] triMesh=tri.ToArray();
        Mesh mesh=new Mesh();
        mf.mesh=mesh;
        mesh.vertices=vertMesh;
        mesh.uv=uvMesh;
        mesh.triangles=triMesh;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        return obj;
    }

    /// <summary>
    /// creates the center block mesh
    /// </summary>
    /// <param name="minIv">the left intersection vertex</param>
    /// <param name="medIv">the right intersection vertext</param>
    /// <param name="sel">the center texture</param>
    public static GameObject CreatePointsCenter(float minIv, float medIv, int sel) {
        // Same shared frame as the left and right pieces.
        GemCreator.MIN=new Vector2(-0.5f*PSIZE.x-2*PSIZE.w,-0.5f*PSIZE.y);
        GemCreator.MAX=new Vector2(0.5f*PSIZE.x+2*PSIZE.w+0.3f*PSIZE.x,0.5f*PSIZE.y);
        // ^ min and max vertex positions
        List<Vector3>vert=new List<Vector3>();
        List<Vector2>uv=new List<Vector2>();
        List<int>tri=new List<int>();

        // Both arguments are mapped like CreatePointsLeft's: for example 0.25 and 0.75 become x=-1
        // and x=1, and the back face spans that interval.
        minIv=-0.5f*PSIZE.x+minIv*PSIZE.x;
        medIv=-0.5f*PSIZE.x+medIv*PSIZE.x;
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,0));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,0));
        vert.Add(new Vector3(medIv,0.5f*PSIZE.y-2*PSIZE.w,0));
        vert.Add(new Vector3(medIv,-0.5f*PSIZE.y+2*PSIZE.w,0));
        // Unlike the left and right pieces there are no end walls, only a top run and a bottom run
        // of three faces each, so 28 vertices and seven faces.
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y,0));
        vert.Add(new Vector3(medIv,0.5f*PSIZE.y,0));
        vert.Add(new Vector3(medIv,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(medIv,0.5f*PSIZE.y-PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(medIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(medIv,0.5f*PSIZE.y-2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(medIv,0.5f*PSIZE.y-2*PSIZE.w,0));
        vert.Add(new Vector3(minIv,0.5f*PSIZE.y-2*PSIZE.w,0));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y,0));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(medIv,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(medIv,-0.5f*PSIZE.y,0));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(medIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(medIv,-0.5f*PSIZE.y+PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        vert.Add(new Vector3(minIv,-0.5f*PSIZE.y+2*PSIZE.w,0));
        vert.Add(new Vector3(medIv,-0.5f*PSIZE.y+2*PSIZE.w,0));
        vert.Add(new Vector3(medIv,-0.5f*PSIZE.y+2*PSIZE.w,-PSIZE.z));
        tri=GemCreator.GetQuadTri(vert);
        int i;
        for (i=0;i<vert.Count;i++) {
            if (i<4) {
                uv.Add(GemCreator.GetPolyUv(vert[i],BACK));
            } else {
                // The caller's sel picks the frame for every face except the back one.
                uv.Add(GemCreator.GetPolyUv(vert[i],sel));
            }
        }

        GameObject obj=new GameObject("GemPoints");
        MeshFilter mf=obj.AddComponent<MeshFilter>();
        MeshRenderer mr=obj.AddComponent<MeshRenderer>();
        mr.sharedMaterial=ToolkitUtils.GetResourceMaterial(GemMaterial.GEM_PRIZE);
        Vector3[] vertMesh=vert.ToArray();
        Vector2[] uvMesh=uv.ToArray();
        int[] triMesh=tri.ToArray();
        Mesh mesh=new Mesh();
        mf.mesh=mesh;
        mesh.vertices=vertMesh;
        mesh.uv=uvMesh;
        mesh.triangles=triMesh;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        return obj;
    }

}
