// Stand-in for the Unity engine: rays cast against box and sphere colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        /// <summary>Null on a default hit.</summary>
        public Transform transform => collider == null ? null : collider.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>Ray distance to the surface, from a ray given in the object's own space; null for a miss or a ray that starts inside.</summary>
        internal abstract float? Hit(Vector3 o, Vector3 d);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override float? Hit(Vector3 o, Vector3 d)
        {
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z };
            float[] min = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
            float[] max = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (ds[i] == 0) { if (os[i] < min[i] || os[i] > max[i]) return null; continue; }
                float t1 = (min[i] - os[i]) / ds[i], t2 = (max[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near >= 0 && far >= near ? near : null;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        /// <summary>
        /// Because the ray is carried into the object's own space, a non-uniform scale makes this
        /// an ellipsoid, whereas Unity keeps a sphere and scales the radius by the largest axis of
        /// the object's scale.
        /// </summary>
        internal override float? Hit(Vector3 o, Vector3 d)
        {
            Vector3 oc = o - center;
            float a = Vector3.Dot(d, d), b = Vector3.Dot(oc, d), c = Vector3.Dot(oc, oc) - radius * radius;
            float t = (-b - (float)Math.Sqrt(b * b - a * c)) / a;
            return t >= 0 ? t : null;
        }
    }

    public static class Physics
    {
        /// <summary>Every enabled collider of an active object on a layer in layerMask that the ray enters within maxDistance, unordered.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject g in GameObject.scene)
            {
                if ((layerMask & (1 << g.layer)) == 0 || !g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    if (!(c is Collider col) || !col.enabled) continue;
                    Vector3 o = g.transform.InverseTransformPoint(ray.origin);
                    float? t = col.Hit(o, g.transform.InverseTransformPoint(ray.origin + ray.direction) - o);
                    if (t <= maxDistance) hits.Add(new RaycastHit { collider = col, point = ray.origin + ray.direction * t.Value, distance = t.Value });
                }
            }
            return hits.ToArray();
        }
    }
}
