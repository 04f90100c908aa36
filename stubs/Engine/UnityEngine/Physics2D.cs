// Stand-in for UnityEngine 2D physics: Collider2D, CircleCollider2D, BoxCollider2D,
// PolygonCollider2D, and the trigger messages. Every frame (PlayerLoop.BeforeUpdate) each pair of
// enabled 2D colliders of active objects, at least one of them a trigger, is tested for overlap in
// the world XY plane (offset, rotation and scale from the transform; a circle's radius scaled by
// the larger of lossyScale x and y). A new overlap sends OnTriggerEnter2D(other) to both objects,
// a lasting one OnTriggerStay2D, an ended one OnTriggerExit2D. Unlike Unity no Rigidbody2D is
// asked for: the game's collider objects carry none here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // The shape in world XY: a circle (center, radius) or a list of polygon paths.
        internal virtual bool GetCircle(out Vector2 center, out float radius) { center = Vector2.zero; radius = 0f; return false; }
        /// <summary>
        /// A Collider2D subclass that overrides neither of these methods has an empty shape, so it
        /// never overlaps and never sends trigger messages here, unlike Unity.
        /// </summary>
        internal virtual List<Vector2[]> GetPolygons() { return new List<Vector2[]>(); }

        internal Vector2 ToWorld(Vector2 local)
        {
            return transform.TransformPoint(new Vector3(local.x + offset.x, local.y + offset.y, 0f));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool GetCircle(out Vector2 center, out float worldRadius)
        {
            center = ToWorld(Vector2.zero);
            Vector3 s = transform.lossyScale;
            worldRadius = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override List<Vector2[]> GetPolygons()
        {
            float x = size.x * 0.5f, y = size.y * 0.5f;
            return new List<Vector2[]> { new Vector2[] { ToWorld(new Vector2(-x, -y)), ToWorld(new Vector2(-x, y)), ToWorld(new Vector2(x, y)), ToWorld(new Vector2(x, -y)) } };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> m_Paths = new List<Vector2[]>();

        public void SetPath(int index, Vector2[] points)
        {
            while (m_Paths.Count <= index) m_Paths.Add(new Vector2[0]);
            m_Paths[index] = (Vector2[])points.Clone();
        }

        internal override List<Vector2[]> GetPolygons()
        {
            List<Vector2[]> world = new List<Vector2[]>();
            foreach (Vector2[] path in m_Paths)
            {
                if (path.Length < 3) continue;
                Vector2[] w = new Vector2[path.Length];
                for (int i = 0; i < path.Length; i++) w[i] = ToWorld(path[i]);
                world.Add(w);
            }
            return world;
        }
    }

    public static class Physics2D
    {
        // Pairs overlapping at the last check, by the colliders' instance ids (lower id first).
        static readonly Dictionary<long, Collider2D[]> s_Touching = new Dictionary<long, Collider2D[]>();

        internal static void Reset() { s_Touching.Clear(); }

        struct Shape
        {
            internal Collider2D collider;
            internal bool circle;
            internal Vector2 center;
            internal float radius;
            internal List<Vector2[]> polygons;
        }

        internal static void CheckTriggers()
        {
            List<Shape> shapes = new List<Shape>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider2D)))
            {
                Collider2D c = (Collider2D)o;
                if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                Shape s = new Shape { collider = c };
                s.circle = c.GetCircle(out s.center, out s.radius);
                if (!s.circle) s.polygons = c.GetPolygons();
                shapes.Add(s);
            }

            Dictionary<long, Collider2D[]> now = new Dictionary<long, Collider2D[]>();
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Collider2D a = shapes[i].collider, b = shapes[j].collider;
                    // Layers are never checked here, so the 2D layer collision matrix, which in
                    // Unity can keep two layers from triggering each other, has no effect.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if ((object)a.gameObject == b.gameObject) continue;
                    if (!Overlap(shapes[i], shapes[j])) continue;
                    if (a.GetInstanceID() > b.GetInstanceID()) { Collider2D t = a; a = b; b = t; }
                    now[PairKey(a, b)] = new Collider2D[] { a, b };
                }
            }

            List<Collider2D[]> exits = new List<Collider2D[]>();
            foreach (KeyValuePair<long, Collider2D[]> pair in s_Touching)
                if (!now.ContainsKey(pair.Key)) exits.Add(pair.Value);
            List<Collider2D[]> enters = new List<Collider2D[]>();
            List<Collider2D[]> stays = new List<Collider2D[]>();
            foreach (KeyValuePair<long, Collider2D[]> pair in now)
                (s_Touching.ContainsKey(pair.Key) ? stays : enters).Add(pair.Value);

            s_Touching.Clear();
            foreach (KeyValuePair<long, Collider2D[]> pair in now) s_Touching.Add(pair.Key, pair.Value);

            foreach (Collider2D[] p in exits) Send(p, "OnTriggerExit2D");
            foreach (Collider2D[] p in enters) Send(p, "OnTriggerEnter2D");
            foreach (Collider2D[] p in stays) Send(p, "OnTriggerStay2D");
        }

        static long PairKey(Collider2D a, Collider2D b)
        {
            return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
        }

        static void Send(Collider2D[] pair, string message)
        {
            Collider2D a = pair[0], b = pair[1];
            if (a == null || b == null) return;
            a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            if (a == null || b == null) return;
            b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.circle && b.circle)
            {
                float r = a.radius + b.radius;
                return (a.center - b.center).sqrMagnitude < r * r;
            }
            if (a.circle) return CirclePolygons(a.center, a.radius, b.polygons);
            if (b.circle) return CirclePolygons(b.center, b.radius, a.polygons);
            foreach (Vector2[] pa in a.polygons)
                foreach (Vector2[] pb in b.polygons)
                    if (PolygonPolygon(pa, pb)) return true;
            return false;
        }

        static bool CirclePolygons(Vector2 center, float radius, List<Vector2[]> polygons)
        {
            foreach (Vector2[] poly in polygons)
            {
                if (Inside(center, poly)) return true;
                for (int i = 0; i < poly.Length; i++)
                    if (SegmentDistanceSqr(center, poly[i], poly[(i + 1) % poly.Length]) < radius * radius) return true;
            }
            return false;
        }

        static bool PolygonPolygon(Vector2[] a, Vector2[] b)
        {
            if (Inside(a[0], b) || Inside(b[0], a)) return true;
            for (int i = 0; i < a.Length; i++)
                for (int j = 0; j < b.Length; j++)
                    if (SegmentsCross(a[i], a[(i + 1) % a.Length], b[j], b[(j + 1) % b.Length])) return true;
            return false;
        }

        // Even-odd rule.
        static bool Inside(Vector2 p, Vector2[] poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
                    p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            }
            return inside;
        }

        static float SegmentDistanceSqr(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len = ab.sqrMagnitude;
            float t = len > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / len) : 0f;
            return (a + ab * t - p).sqrMagnitude;
        }

        static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

        static bool SegmentsCross(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2)
        {
            float d1 = Cross(q2 - q1, p1 - q1), d2 = Cross(q2 - q1, p2 - q1);
            float d3 = Cross(p2 - p1, q1 - p1), d4 = Cross(p2 - p1, q2 - p1);
            return ((d1 > 0f) != (d2 > 0f)) && ((d3 > 0f) != (d4 > 0f));
        }
    }
}
