// Stand-in for the Unity engine: meshes, renderers, materials, sprites, lights and particles (data only, nothing is drawn).
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Vector2[] uv { get; set; }
        // Nothing reads normals or bounds here.
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        internal Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Component
    {
        bool ownMaterial;
        public Material sharedMaterial { get; set; }

        /// <summary>As Unity: reading it gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                // The copy keeps the shared material's name unchanged, where Unity adds "
                // (Instance)" to the name of a renderer's own copy.
                if (!ownMaterial && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial);
                ownMaterial = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = false; }
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class Sprite : Object
    {
        internal Sprite() { }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class Light : Behaviour { }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
    }
}
