/*
 * Builds a four-pointed star mesh in code and returns it on a new GameObject that renders with the
 * given material. Each arm is two triangles meeting at a center apex pushed to negative Z.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrossCreator
{
    static public GameObject CreateShinyStar(Material material) {
        List<Vector2> uvList = new List<Vector2>();
        List<int> triangles = new List<int>();
        List<Vector3> vertexList = new List<Vector3>();

        float star_radius = 0.2f;
        float star_length = 1f;
        float star_thickness = 0.1f;

        // Each pass turns the same two triangles by i*90 degrees about Z, so the arms point up,
        // left, down and right: 4 passes of 6 vertices give 24 vertices.
        for (int i = 0; i < 4; i++) {
            vertexList.Add(Quaternion.Euler(0, 0, i * 90) * new Vector3(-star_radius, star_radius, 0));
            vertexList.Add(Quaternion.Euler(0, 0, i * 90) * new Vector3(0, star_length, 0));
            vertexList.Add(Quaternion.Euler(0, 0, i * 90) * new Vector3(0, 0, -star_thickness));

            vertexList.Add(Quaternion.Euler(0, 0, i * 90) * new Vector3(0, 0, -star_thickness));
            vertexList.Add(Quaternion.Euler(0, 0, i * 90) * new Vector3(0, star_length, 0));
            vertexList.Add(Quaternion.Euler(0, 0, i * 90) * new Vector3(star_radius, star_radius, 0));
        }

        // No vertex is shared, so indices run 0..23 in order and RecalculateNormals shades each
        // face flat; the UV maps x and y from [-1, 1] to [0, 1], e.g. the tip (0, 1) gets (0.5,
        // 1).
        for (int i = 0; i < vertexList.Count; i++) {
            triangles.Add(i);
            uvList.Add(0.5f * (vertexList[i] + new Vector3(1, 1, 0)));
        }
               
        GameObject star = new GameObject("GemMesh");

        MeshFilter meshFilter = star.AddComponent<MeshFilter>();
        MeshRenderer meshRenderer = star.AddComponent<MeshRenderer>();

        meshRenderer.sharedMaterial = material;

        Mesh mesh = new Mesh();
        meshFilter.mesh = mesh;
        mesh.vertices = vertexList.ToArray();
        mesh.uv = uvList.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        return star;
    }

}
