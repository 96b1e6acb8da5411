// Stand-in for UnityEngine.Mesh and MeshFilter (engine host, not served by any registry): vertex
// data kept as set, bounds worked out from the vertices; nothing is drawn.
using System.Linq;

namespace UnityEngine {
    public sealed class Mesh : Object {
        internal Vector3[] _vertices = new Vector3[0];
        Color[] _colors = new Color[0];
        internal int[] _triangles = new int[0];
        internal MeshFilter _owner;

        /// <summary>Setting them works out the bounds again.</summary>
        public Vector3[] vertices {
            get { return _vertices.ToArray(); }
            set {
                _vertices = value.ToArray();
                if (_vertices.Length == 0) { bounds = default(Bounds); return; }
                Vector3 lo = _vertices[0], hi = _vertices[0];
                foreach (Vector3 v in _vertices) {
                    lo = new Vector3(Mathf.Min(lo.x, v.x), Mathf.Min(lo.y, v.y), Mathf.Min(lo.z, v.z));
                    hi = new Vector3(Mathf.Max(hi.x, v.x), Mathf.Max(hi.y, v.y), Mathf.Max(hi.z, v.z));
                }
                bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
        public int vertexCount { get { return _vertices.Length; } }
        /// <summary>Per-vertex colours; empty until set.</summary>
        public Color[] colors {
            get { return _colors.ToArray(); }
            set { _colors = value.ToArray(); }
        }
        /// <summary>Vertex indices, three a triangle; empty until set.</summary>
        public int[] triangles {
            get { return _triangles.ToArray(); }
            set { _triangles = value.ToArray(); }
        }
        /// <summary>Local-space box around the vertices.</summary>
        public Bounds bounds { get; private set; }

        internal Mesh Copy() {
            var copy = new Mesh { name = name + " Instance" };
            copy._vertices = _vertices;
            copy._colors = _colors;
            copy._triangles = _triangles;
            copy.bounds = bounds;
            return copy;
        }
    }

    /// <summary>
    /// Starts with an empty shared mesh, the placeholder for a prefab's art. Reading mesh swaps the
    /// shared mesh for a copy owned by this filter, once; setting mesh makes the given mesh this
    /// filter's own.
    /// </summary>
    public class MeshFilter : Component {
        [SerializeField] Mesh _sharedMesh = new Mesh();

        public Mesh sharedMesh {
            get { return _sharedMesh; }
            set { _sharedMesh = value; }
        }
        public Mesh mesh {
            get {
                if (_sharedMesh._owner != this) {
                    _sharedMesh = _sharedMesh.Copy();
                    _sharedMesh._owner = this;
                }
                return _sharedMesh;
            }
            set {
                _sharedMesh = value;
                value._owner = this;
            }
        }
    }
}
