// Stand-in for the Unity engine's physics colliders (engine host, not served by any registry): Collider, SphereCollider, BoxCollider, MeshCollider.
namespace UnityEngine {
    /// <summary>
    /// A shape on a GameObject, in its local space scaled by lossyScale. A plain Collider has the
    /// shape of a MeshCollider: a unit box.
    /// </summary>
    public class Collider : Component {
        [SerializeField] bool _enabled = true;
        [SerializeField] bool _isTrigger;

        public bool enabled {
            get { return _enabled; }
            set { _enabled = value; }
        }
        public bool isTrigger {
            get { return _isTrigger; }
            set { _isTrigger = value; }
        }
        /// <summary>The Rigidbody on this object or its nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        /// <summary>The world-space box around the shape.</summary>
        public Bounds bounds { get { return Shape().bounds; } }

        internal virtual PhysicsShape Shape() { return PhysicsShape.Box(transform, Vector3.zero, Vector3.one); }

        /// <summary>
        /// Where a ray (radius 0) or a swept sphere from origin along the unit direction dir first
        /// meets the shape, within maxDistance.
        /// </summary>
        internal virtual bool Cast(Vector3 origin, Vector3 dir, float radius, float maxDistance, out RaycastHit hit) {
            hit = default(RaycastHit);
            if (!Shape().Ray(origin, dir, radius, maxDistance, out float t, out Vector3 normal)) return false;
            hit = new RaycastHit { point = origin + dir * t - normal * radius, normal = normal, distance = t, collider = this };
            return true;
        }
    }

    public class SphereCollider : Collider {
        [SerializeField] Vector3 _center;
        [SerializeField] float _radius = 0.5f;

        public Vector3 center {
            get { return _center; }
            set { _center = value; }
        }
        public float radius {
            get { return _radius; }
            set { _radius = value; }
        }

        internal override PhysicsShape Shape() { return PhysicsShape.Sphere(transform, _center, _radius); }
    }

    public class BoxCollider : Collider {
        [SerializeField] Vector3 _center;
        [SerializeField] Vector3 _size = new Vector3(1f, 1f, 1f);

        public Vector3 center {
            get { return _center; }
            set { _center = value; }
        }
        public Vector3 size {
            get { return _size; }
            set { _size = value; }
        }

        internal override PhysicsShape Shape() { return PhysicsShape.Box(transform, _center, _size); }
    }

    /// <summary>
    /// Its shape is the box around the mesh of its object's MeshFilter, scaled by the transform; a
    /// unit box without a mesh. To casts, a non-convex one whose mesh has triangles is those
    /// triangles, met from either side; a sphere cast meets them as a ray does.
    /// </summary>
    public class MeshCollider : Collider {
        [SerializeField] bool _convex;

        public bool convex {
            get { return _convex; }
            set { _convex = value; }
        }

        internal override PhysicsShape Shape() {
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter == null || filter.sharedMesh.vertexCount == 0) return base.Shape();
            Bounds b = filter.sharedMesh.bounds;
            return PhysicsShape.Box(transform, b.center, b.extents * 2f);
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, float radius, float maxDistance, out RaycastHit hit) {
            MeshFilter filter = GetComponent<MeshFilter>();
            if (_convex || filter == null || filter.sharedMesh._triangles.Length == 0) return base.Cast(origin, dir, radius, maxDistance, out hit);
            hit = default(RaycastHit);
            // In the mesh's own space the ray keeps its distances, as the transform is affine.
            Vector3[] v = filter.sharedMesh._vertices;
            int[] tris = filter.sharedMesh._triangles;
            Vector3 o = transform.InverseTransformPoint(origin), d = transform.InverseTransformPoint(origin + dir) - o;
            float best = maxDistance;
            int found = -1;
            for (int i = 0; i + 2 < tris.Length; i += 3) {
                Vector3 a = v[tris[i]], e1 = v[tris[i + 1]] - a, e2 = v[tris[i + 2]] - a;
                Vector3 p = Vector3.Cross(d, e2), s = o - a;
                float det = Vector3.Dot(e1, p);
                if (System.Math.Abs(det) < 1e-9f) continue;
                float u = Vector3.Dot(s, p) / det;
                if (u < 0f || u > 1f) continue;
                Vector3 q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(d, q) / det, t = Vector3.Dot(e2, q) / det;
                if (w < 0f || u + w > 1f || t <= 1e-5f || t > best) continue;
                best = t;
                found = i;
            }
            if (found < 0) return false;
            Vector3 c0 = transform.TransformPoint(v[tris[found]]);
            Vector3 normal = Vector3.Cross(transform.TransformPoint(v[tris[found + 1]]) - c0, transform.TransformPoint(v[tris[found + 2]]) - c0).normalized;
            if (Vector3.Dot(normal, dir) > 0f) normal = -normal;
            hit = new RaycastHit { point = origin + dir * best, normal = normal, distance = best, collider = this };
            return true;
        }
    }
}
