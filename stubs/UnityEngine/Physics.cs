// Stand-in for Unity's physics (not Unity's code): collider volumes, trigger messages, raycasts,
// OnMouseOver, Rigidbody poses without simulation, ConstantForce.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal Vector3 Center(Vector3 local) => transform.TransformPoint(local);
        internal static float MaxAbs(float a, float b) => Math.Max(Math.Abs(a), Math.Abs(b));
        /// <summary>Signed distance from a world point to the volume (negative inside).</summary>
        internal abstract float Distance(Vector3 p);
        /// <summary>The point of the volume nearest to a world point.</summary>
        internal abstract Vector3 ClosestPoint(Vector3 p);
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        Vector3 Half { get { Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
        internal override float Distance(Vector3 p)
        {
            Vector3 c = Center(center), h = Half;
            Vector3 q = new Vector3(Math.Abs(p.x - c.x) - h.x, Math.Abs(p.y - c.y) - h.y, Math.Abs(p.z - c.z) - h.z);
            Vector3 outside = new Vector3(Math.Max(q.x, 0), Math.Max(q.y, 0), Math.Max(q.z, 0));
            return outside.magnitude + Math.Min(Math.Max(q.x, Math.Max(q.y, q.z)), 0);
        }
        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = Center(center), h = Half;
            return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
        }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        float R { get { Vector3 s = transform.lossyScale; return radius * MaxAbs(s.x, MaxAbs(s.y, s.z)); } }
        internal override float Distance(Vector3 p) => (p - Center(center)).magnitude - R;
        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = Center(center), d = p - c;
            return d.magnitude <= R ? p : c + d.normalized * R;
        }
    }

    public sealed class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public int direction { get; set; } = 1;

        void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale, axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float along = direction == 0 ? Math.Abs(s.x) : direction == 2 ? Math.Abs(s.z) : Math.Abs(s.y);
            r = radius * (direction == 0 ? MaxAbs(s.y, s.z) : direction == 2 ? MaxAbs(s.x, s.y) : MaxAbs(s.x, s.z));
            float half = Math.Max(0, height * along / 2 - r);
            Vector3 c = Center(center);
            a = c - axis * half; b = c + axis * half;
        }
        static Vector3 OnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float len = ab.sqrMagnitude;
            return len < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
        }
        internal override float Distance(Vector3 p)
        {
            Segment(out var a, out var b, out float r);
            return (p - OnSegment(p, a, b)).magnitude - r;
        }
        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Segment(out var a, out var b, out float r);
            Vector3 s = OnSegment(p, a, b), d = p - s;
            return d.magnitude <= r ? p : s + d.normalized * r;
        }
    }

    public sealed class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// <summary>
        /// MovePosition and MoveRotation set the transform at once in this stub, whereas Unity
        /// moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion q) => transform.rotation = q;
    }

    /// <summary>
    /// This stub is empty and applies no force, unlike Unity's ConstantForce, which pushes its
    /// Rigidbody every physics step.
    /// </summary>
    public sealed class ConstantForce : Behaviour { }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Active() =>
            Engine.SceneObjects(false).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);

        /// <summary>The nearest collider on the mask within range, triggers included, not one the ray starts inside.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (var c in Active())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.Distance(origin) <= 0) continue;
                float t = 0;
                // This stub steps along the ray by each collider's signed distance, for at most
                // 500 steps and 1e5 units. So a hit farther than 1e5 is not found even when
                // maxDistance is Mathf.Infinity, unlike Unity. The reported point can also fall up
                // to 1e-4 short of the surface.
                for (int i = 0; i < 500 && t <= maxDistance && t < 1e5f; i++)
                {
                    float d = c.Distance(origin + dir * t);
                    if (d < 1e-4f)
                    {
                        if (t < best) { best = t; hitInfo = new RaycastHit { collider = c, point = origin + dir * t, distance = t }; }
                        break;
                    }
                    t += d;
                }
            }
            return hitInfo.collider != null;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 p = a.transform.position;
            for (int i = 0; i < 40; i++)
            {
                Vector3 q = b.ClosestPoint(p);
                p = a.ClosestPoint(q);
                if ((p - q).sqrMagnitude < 1e-8f) return true;
            }
            return false;
        }

        /// <summary>A fixed step: trigger Enter, Stay and Exit for overlapping pairs where one is a trigger.</summary>
        internal static void Step()
        {
            var colliders = Active();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in colliders)
                foreach (var b in colliders)
                    if (a.id < b.id && (a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b))
                        now.Add((a, b));
            foreach (var pair in now.ToList())
                Notify(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching)
                if (!now.Contains(pair) && Alive(pair.Item1) && Alive(pair.Item2)) Notify(pair, "OnTriggerExit");
            touching = now;
        }

        static bool Alive(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

        static void Notify((Collider a, Collider b) pair, string message)
        {
            Tell(pair.a, pair.b, message);
            Tell(pair.b, pair.a, message);
        }

        static void Tell(Collider self, Collider other, string message)
        {
            if (!Alive(self) || !Alive(other)) return;
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var g in targets)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.destroyed) Engine.Send(mb, message, new object[] { other });
        }

        /// <summary>OnMouseOver to the object hit by the ray through the mouse.</summary>
        internal static void MouseOver()
        {
            Camera cam = Camera.main;
            if (cam == null || !Raycast(cam.ScreenPointToRay(Input.mousePosition), out var hit, cam.farClipPlane, DefaultRaycastLayers)) return;
            foreach (var mb in hit.collider.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (mb.started && mb.isActiveAndEnabled) Engine.Send(mb, "OnMouseOver", null);
        }

        internal static void Reset() => touching.Clear();
    }
}
