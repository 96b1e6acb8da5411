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
    /// unit box without a mesh.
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
    }
}
