// Stand-in for UnityEngine 3D physics queries: Collider, BoxCollider, SphereCollider, Rigidbody, RaycastHit,
// Collision, ContactPoint, Physics (Raycast / RaycastAll against the box and sphere colliders of
// active objects, by layer mask) and LayerMask (a fixed layer table). Nothing moves by physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>
        /// A collider type that does not override this reports zero-size bounds at the object's
        /// position here, while Unity gives the world-space box that the shape covers.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // Where the ray meets this collider from outside, within maxDistance.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 point, normal;
            float distance;
            if (!Intersect(ray, out distance, out point, out normal) || distance > maxDistance) return false;
            hitInfo = new RaycastHit { point = point, normal = normal, distance = distance, collider = this };
            return true;
        }

        /// <summary>
        /// A subclass that does not override this is never hit by any raycast here, unlike Unity,
        /// where every collider shape can be hit.
        /// </summary>
        internal virtual bool Intersect(Ray ray, out float distance, out Vector3 point, out Vector3 normal)
        {
            distance = 0f;
            point = Vector3.zero;
            normal = Vector3.zero;
            return false;
        }
    }

    // Records its settings only: no body moves by physics here.
    public class Rigidbody : Component
    {
        public bool useGravity = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Transform t = transform;
                Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
                Vector3 e = size * 0.5f;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    b.Encapsulate(t.TransformPoint(corner));
                }
                return b;
            }
        }

        // The ray is taken into the box's local space (rotation and scale), tested there, and the hit
        // brought back to world space.
        internal override bool Intersect(Ray ray, out float distance, out Vector3 point, out Vector3 normal)
        {
            distance = 0f;
            point = Vector3.zero;
            normal = Vector3.zero;
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            Bounds local = new Bounds(center, size);
            if (local.Contains(o)) return false;
            float localDistance;
            if (!local.IntersectRay(new Ray(o, d), out localDistance)) return false;
            Vector3 localPoint = o + d.normalized * localDistance;
            point = t.TransformPoint(localPoint);
            distance = Vector3.Distance(ray.origin, point);
            Vector3 rel = localPoint - center;
            Vector3 n = Vector3.zero;
            float best = -1f;
            for (int i = 0; i < 3; i++)
            {
                float half = size[i] * 0.5f;
                float f = half > 0f ? Math.Abs(rel[i]) / half : 1f;
                if (f > best) { best = f; n = Vector3.zero; n[i] = Math.Sign(rel[i]); }
            }
            normal = (t.TransformPoint(center + n) - t.TransformPoint(center)).normalized;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); }
        }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 point, out Vector3 normal)
        {
            distance = 0f;
            point = Vector3.zero;
            normal = Vector3.zero;
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius;
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float cc = oc.sqrMagnitude - r * r;
            if (cc <= 0f) return false;
            float disc = b * b - cc;
            if (disc < 0f) return false;
            float tHit = -b - (float)Math.Sqrt(disc);
            if (tHit < 0f) return false;
            distance = tHit;
            point = ray.GetPoint(tHit);
            normal = (point - c).normalized;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        /// <summary>
        /// Unity gives the transform of the attached Rigidbody when there is one; this stub always
        /// gives the collider's own transform.
        /// </summary>
        public Transform transform { get { return (object)collider != null ? collider.transform : null; } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
    }

    // What OnCollisionEnter receives; no collisions are simulated here.
    public class Collision
    {
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            return RaycastAll(ray, maxDistance, DefaultRaycastLayers);
        }

        // Every enabled collider of an active object in the mask that the ray enters, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                RaycastHit hit;
                if (c.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
            }
            // Unity's RaycastAll returns its hits in no guaranteed order, while this stub sorts
            // them by distance.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }

    public struct LayerMask
    {
        // Unity's built-in layers, then the layers the game names, from 8 up.
        static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Fish", "Island", "Seat", "RenWu", "Packet", "UI2"
        };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(s_Names, layerName);
        }
    }
}
