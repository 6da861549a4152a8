// Stand-in for the Unity engine: Camera, a perspective projection on the 720x1280 screen.
using System;

namespace UnityEngine
{
    /// <summary>Looks along its transform's +z; x right, y up, screen origin at the bottom left.</summary>
    public class Camera : Behaviour
    {
        const float nearClipPlane = 0.3f;

        /// <summary>Vertical, in degrees.</summary>
        public float fieldOfView { get; set; } = 60f;

        /// <summary>Width over height of the screen.</summary>
        public float aspect => (float)Screen.width / Screen.height;

        float HalfHeight(float depth) => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * depth;

        /// <summary>z is the distance in front of the camera.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z);
            return transform.position + transform.rotation * new Vector3((2 * v.x - 1) * h * aspect, (2 * v.y - 1) * h, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);

        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float h = HalfHeight(c.z);
            return new Vector3((c.x / (h * aspect) + 1) / 2 * Screen.width, (c.y / h + 1) / 2 * Screen.height, c.z);
        }

        /// <summary>From the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(origin, origin - transform.position);
        }
    }
}
