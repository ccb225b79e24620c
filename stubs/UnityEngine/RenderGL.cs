// Stand-in for the Unity engine's Graphics and GeometryUtility (UnityEngine), written for this project; not Unity's code.
using System;

namespace UnityEngine
{
    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture) { }
    }

    public static class GeometryUtility
    {
        /// The six planes (left, right, bottom, top, near, far) of a camera's orthographic view,
        /// normals pointing inside.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 p = t.position, right = t.right, up = t.up, fwd = t.forward;
            float h = camera.orthographicSize, w = h * camera.aspect;
            return new[]
            {
                new Plane(right, p - right * w),
                new Plane(-right, p + right * w),
                new Plane(up, p - up * h),
                new Plane(-up, p + up * h),
                new Plane(fwd, p + fwd * 0.3f),
                new Plane(-fwd, p + fwd * 1000f),
            };
        }

        /// False when the box lies wholly behind one of the planes.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (Plane pl in planes)
            {
                Vector3 n = pl.normal;
                float r = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
                if (pl.GetDistanceToPoint(c) + r < 0f) return false;
            }
            return true;
        }
    }
}
