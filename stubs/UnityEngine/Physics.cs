// Stand-in for the Unity engine's physics (engine host, not served by any registry): Physics queries and contacts, RaycastHit, Collision, ContactPoint.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    public struct RaycastHit {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
    }

    public struct ContactPoint {
        public Vector3 point { get; internal set; }
        /// <summary>Points from the other collider towards the one receiving the message.</summary>
        public Vector3 normal { get; internal set; }
    }

    /// <summary>
    /// Unity's Collision also reports the other object, its rigidbody and transform, the relative
    /// velocity and the impulse; only the collider and contacts exist here.
    /// </summary>
    public class Collision {
        /// <summary>The other collider.</summary>
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    /// <summary>
    /// Geometry over the enabled colliders of active scene objects. Queries hit triggers too; a ray
    /// or sphere cast that starts inside a shape does not hit it.
    /// </summary>
    public static class Physics {
        const int AllLayers = ~0;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            return Nearest(Cast(origin, direction, 0f, maxDistance, layerMask), out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) {
            // The hits come back sorted nearest first here, whereas Unity's RaycastAll and
            // SphereCastAll promise no order.
            return Cast(origin, direction, 0f, maxDistance, layerMask).ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) {
            return Linecast(start, end, out _, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) {
            Vector3 d = end - start;
            return Nearest(Cast(start, d, 0f, d.magnitude, layerMask), out hitInfo);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            return Nearest(Cast(origin, direction, radius, maxDistance, layerMask), out hitInfo);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) {
            return Cast(origin, direction, radius, maxDistance, layerMask).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) {
            return Colliders(layerMask).Where(c => c.Shape().OverlapsSphere(position, radius)).ToArray();
        }

        /// <summary>The colliders that touch the box of half-size halfExtents turned by orientation.</summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) {
            var box = new PhysicsShape { center = center, rotation = orientation, half = halfExtents };
            return Colliders(layerMask).Where(c => PhysicsShape.Overlap(box, c.Shape())).ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) {
            return Colliders(layerMask).Any(c => c.Shape().OverlapsSphere(position, radius));
        }

        /// <summary>An ignored pair gets no trigger or collision messages; queries still see both.</summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) {
            if (ReferenceEquals(collider1, null) || ReferenceEquals(collider2, null)) throw new ArgumentNullException();
            var pair = new Pair(collider1, collider2);
            if (ignore) _ignored.Add(pair);
            else _ignored.Remove(pair);
        }

        // --- queries ---

        static List<Collider> Colliders(int layerMask) {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0).ToList();
        }

        /// <summary>Hits of a ray (radius 0) or a swept sphere, nearest first.</summary>
        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask) {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f || maxDistance < 0f) return hits;
            foreach (Collider c in Colliders(layerMask))
                if (c.Cast(origin, dir, radius, maxDistance, out RaycastHit hit)) hits.Add(hit);
            return hits.OrderBy(h => h.distance).ToList();
        }

        static bool Nearest(List<RaycastHit> hits, out RaycastHit hitInfo) {
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        // --- contacts ---

        /// <summary>An unordered pair of colliders, compared by reference (a destroyed collider stays itself).</summary>
        struct Pair : IEquatable<Pair> {
            public readonly Collider a, b;
            public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
            public bool Equals(Pair o) {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }
            public override bool Equals(object o) { return o is Pair p && Equals(p); }
            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
        }

        static readonly HashSet<Pair> _ignored = new HashSet<Pair>();
        /// <summary>Pairs touching after the last step, with whether they touch as triggers.</summary>
        static readonly List<(Pair pair, bool trigger)> _contacts = new List<(Pair, bool)>();

        internal static void ResetContacts() {
            _contacts.Clear();
            _ignored.Clear();
        }

        /// <summary>
        /// Moves the bodies, then sends OnTriggerEnter/Stay/Exit for pairs with a trigger and
        /// OnCollisionEnter/Exit for solid pairs with a moving body, as they start and stop touching.
        /// </summary>
        internal static void Simulate(float dt) {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Step(dt);

            List<Collider> all = Colliders(AllLayers);
            var shapes = all.Select(c => c.Shape()).ToList();
            var bodies = all.Select(c => c.attachedRigidbody).ToList();
            var now = new List<(Pair pair, bool trigger)>();
            for (int i = 0; i < all.Count; i++) {
                if (bodies[i] == null) continue;
                for (int j = 0; j < all.Count; j++) {
                    Rigidbody ri = bodies[i], rj = bodies[j];
                    if (j == i || (rj != null && j < i) || ReferenceEquals(ri, rj)) continue;
                    var pair = i < j ? new Pair(all[i], all[j]) : new Pair(all[j], all[i]);
                    if (_ignored.Contains(pair) || !PhysicsShape.Overlap(shapes[i], shapes[j])) continue;
                    bool trigger = pair.a.isTrigger || pair.b.isTrigger;
                    if (!trigger && (ri == null || ri.isKinematic) && (rj == null || rj.isKinematic)) continue;
                    now.Add((pair, trigger));
                }
            }

            var messages = new List<(Collider to, string message, Collider other)>();
            foreach (var c in _contacts.ToList()) {
                if (now.Contains(c)) continue;
                _contacts.Remove(c);
                if (_ignored.Contains(c.pair)) continue;
                string exit = c.trigger ? "OnTriggerExit" : "OnCollisionExit";
                messages.Add((c.pair.a, exit, c.pair.b));
                messages.Add((c.pair.b, exit, c.pair.a));
            }
            foreach (var c in now) {
                if (_contacts.Contains(c)) {
                    // Only trigger pairs hear a Stay message; a solid pair that keeps touching
                    // gets no OnCollisionStay here, which Unity sends each physics step.
                    if (c.trigger) { messages.Add((c.pair.a, "OnTriggerStay", c.pair.b)); messages.Add((c.pair.b, "OnTriggerStay", c.pair.a)); }
                    continue;
                }
                _contacts.Add(c);
                string enter = c.trigger ? "OnTriggerEnter" : "OnCollisionEnter";
                messages.Add((c.pair.a, enter, c.pair.b));
                messages.Add((c.pair.b, enter, c.pair.a));
            }
            _ignored.RemoveWhere(p => p.a._destroyed || p.b._destroyed);
            foreach (var m in messages) Deliver(m.to, m.message, m.other);
        }

        /// <summary>Sends to the collider's object and, if another, its rigidbody's object.</summary>
        static void Deliver(Collider to, string message, Collider other) {
            if (to._destroyed) return;
            object arg = other;
            if (message.StartsWith("OnCollision")) {
                var contacts = new ContactPoint[0];
                if (message == "OnCollisionEnter" && !other._destroyed) {
                    PhysicsShape self = to.Shape(), them = other.Shape();
                    Vector3 point = them.ClosestPoint(self.center);
                    Vector3 normal = (self.center - point).normalized;
                    if (normal.sqrMagnitude == 0f) normal = (self.center - them.center).normalized;
                    if (normal.sqrMagnitude == 0f) normal = Vector3.up;
                    // Only one contact point is made, the other shape's closest point to this
                    // shape's centre; Unity reports the contact points found by its solver, often
                    // several.
                    contacts = new[] { new ContactPoint { point = point, normal = normal } };
                }
                arg = new Collision { collider = other, contacts = contacts };
            }
            GameObject own = to.gameObject;
            EngineLoop.SendToObject(own, message, arg);
            Rigidbody rb = to.attachedRigidbody;
            if (rb != null && !ReferenceEquals(rb.gameObject, own)) EngineLoop.SendToObject(rb.gameObject, message, arg);
        }
    }

    /// <summary>A collider's shape in world space: a sphere, or a box turned by rotation.</summary>
    internal struct PhysicsShape {
        public bool sphere;
        public Vector3 center;
        public float radius;
        public Quaternion rotation;
        /// <summary>The box's half-size along its own axes, in world units.</summary>
        public Vector3 half;

        internal static PhysicsShape Sphere(Transform t, Vector3 localCenter, float radius) {
            Vector3 s = t.lossyScale;
            float scale = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return new PhysicsShape { sphere = true, center = t.TransformPoint(localCenter), radius = Math.Abs(radius) * scale, rotation = Quaternion.identity };
        }

        internal static PhysicsShape Box(Transform t, Vector3 localCenter, Vector3 size) {
            Vector3 s = Vector3.Scale(size, t.lossyScale) * 0.5f;
            return new PhysicsShape { center = t.TransformPoint(localCenter), rotation = t.rotation, half = Abs(s) };
        }

        static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

        Vector3 ToLocal(Vector3 p) { return Quaternion.Inverse(rotation) * (p - center); }

        public Bounds bounds {
            get {
                if (sphere) return new Bounds(center, Vector3.one * (2f * radius));
                Vector3 ax = Abs(rotation * Vector3.right), ay = Abs(rotation * Vector3.up), az = Abs(rotation * Vector3.forward);
                Vector3 extents = ax * half.x + ay * half.y + az * half.z;
                return new Bounds(center, extents * 2f);
            }
        }

        /// <summary>The point of the shape nearest to p; p itself when inside.</summary>
        public Vector3 ClosestPoint(Vector3 p) {
            if (sphere) {
                Vector3 d = p - center;
                return d.magnitude <= radius ? p : center + d.normalized * radius;
            }
            Vector3 l = ToLocal(p);
            var clamped = new Vector3(Mathf.Clamp(l.x, -half.x, half.x), Mathf.Clamp(l.y, -half.y, half.y), Mathf.Clamp(l.z, -half.z, half.z));
            return center + rotation * clamped;
        }

        public bool OverlapsSphere(Vector3 p, float r) {
            if (sphere) return (p - center).magnitude <= radius + r;
            return (ClosestPoint(p) - p).magnitude <= r;
        }

        /// <summary>Exact for spheres; two boxes overlap when their world boxes do.</summary>
        public static bool Overlap(PhysicsShape a, PhysicsShape b) {
            if (a.sphere) return b.OverlapsSphere(a.center, a.radius);
            if (b.sphere) return a.OverlapsSphere(b.center, b.radius);
            // Rotated boxes whose corners meet only in these widened bounds count as touching
            // here, in OverlapBox and in Simulate alike, where Unity's exact test would find a
            // gap.
            Bounds ba = a.bounds, bb = b.bounds;
            Vector3 amin = ba.min, amax = ba.max, bmin = bb.min, bmax = bb.max;
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        /// <summary>
        /// A ray from origin along the unit direction dir against the shape grown by inflate (a sphere
        /// cast's radius): the distance to where it enters, within maxDistance, and the surface normal
        /// there. A ray that starts inside misses.
        /// </summary>
        public bool Ray(Vector3 origin, Vector3 dir, float inflate, float maxDistance, out float t, out Vector3 normal) {
            t = 0f;
            normal = Vector3.zero;
            if (sphere) {
                float r = radius + inflate;
                Vector3 oc = origin - center;
                float b = Vector3.Dot(oc, dir), c = oc.sqrMagnitude - r * r;
                if (c < 0f) return false;
                float disc = b * b - c;
                if (disc < 0f) return false;
                t = -b - (float)Math.Sqrt(disc);
                if (t < 0f || t > maxDistance) return false;
                normal = (origin + dir * t - center).normalized;
                return true;
            }
            // For a sphere cast the box is grown by the radius along every axis into a larger box
            // with square corners, so a sphere passing near an edge or corner can hit here where
            // Unity's sweep of the real rounded shape misses.
            Vector3 o = ToLocal(origin), d = Quaternion.Inverse(rotation) * dir, h = half + Vector3.one * inflate;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            if (Math.Abs(o.x) < h.x && Math.Abs(o.y) < h.y && Math.Abs(o.z) < h.z) return false;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++) {
                if (Math.Abs(ds[i]) < 1e-9f) {
                    if (Math.Abs(os[i]) > hs[i]) return false;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
                if (t1 > tMin) { tMin = t1; axis = i; sign = ds[i] > 0f ? -1f : 1f; }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            if (axis < 0 || tMin < 0f || tMin > maxDistance) return false;
            t = tMin;
            var local = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
            normal = rotation * local;
            return true;
        }
    }
}
