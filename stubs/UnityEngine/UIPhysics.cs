// Stand-in for the Unity engine's box colliders and 2D raycast (UnityEngine), written for this project; not Unity's code.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    /// A box in the object's space (center, size), ignoring rotation for its world bounds.
    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }

        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(m_Center), new Vector3(Math.Abs(m_Size.x * s.x), Math.Abs(m_Size.y * s.y), Math.Abs(m_Size.z * s.z)));
            }
        }
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool WorldRect(out Vector2 min, out Vector2 max)
        {
            min = max = Vector2.zero;
            return false;
        }
    }

    /// A rectangle in the object's plane (offset, size), ignoring rotation.
    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Offset;
        [SerializeField] Vector2 m_Size = Vector2.one;

        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        internal override bool WorldRect(out Vector2 min, out Vector2 max)
        {
            Vector3 c = transform.TransformPoint(new Vector3(m_Offset.x, m_Offset.y, 0f));
            Vector3 s = transform.lossyScale;
            float hw = Math.Abs(m_Size.x * s.x) * 0.5f, hh = Math.Abs(m_Size.y * s.y) * 0.5f;
            min = new Vector2(c.x - hw, c.y - hh);
            max = new Vector2(c.x + hw, c.y + hh);
            return true;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Vector2 point { get; internal set; }

        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// The nearest active, enabled 2D collider along the ray; a zero direction tests the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestDistance = float.PositiveInfinity;
            // Every 2D collider found is tested, with no layer mask. Unity's Raycast uses a
            // default mask that skips colliders on the Ignore Raycast layer.
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.isActiveAndEnabled || !c.WorldRect(out Vector2 min, out Vector2 max)) continue;
                if (!Enter(origin, direction, min, max, out float d) || d >= bestDistance) continue;
                bestDistance = d;
                best = new RaycastHit2D { collider = c, distance = d, point = new Vector2(origin.x + direction.x * d, origin.y + direction.y * d) };
            }
            return best;
        }

        /// Slab test of a ray against a rectangle; d is where the ray enters it (0 when it starts inside).
        static bool Enter(Vector2 o, Vector2 dir, Vector2 min, Vector2 max, out float d)
        {
            float len = (float)Math.Sqrt(dir.x * dir.x + dir.y * dir.y);
            d = 0f;
            if (len == 0f) return o.x >= min.x && o.x <= max.x && o.y >= min.y && o.y <= max.y;
            float dx = dir.x / len, dy = dir.y / len;
            float tMin = 0f, tMax = float.PositiveInfinity;
            if (!Slab(o.x, dx, min.x, max.x, ref tMin, ref tMax)) return false;
            if (!Slab(o.y, dy, min.y, max.y, ref tMin, ref tMax)) return false;
            d = tMin;
            return true;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (d == 0f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            tMin = Math.Max(tMin, t1);
            tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }
    }
}
