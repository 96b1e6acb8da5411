// Stand-in for UnityEngine.Bounds (engine host, not served by any registry): real maths, only the members the game calls.
namespace UnityEngine {
    /// <summary>Axis-aligned box given by its centre and half-size (extents).</summary>
    public struct Bounds {
        public Vector3 center { get; set; }
        public Vector3 extents { get; set; }

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        /// <summary>The point of the box nearest to point; point itself when inside.</summary>
        public Vector3 ClosestPoint(Vector3 point) {
            Vector3 lo = min, hi = max;
            return new Vector3(Mathf.Clamp(point.x, lo.x, hi.x), Mathf.Clamp(point.y, lo.y, hi.y), Mathf.Clamp(point.z, lo.z, hi.z));
        }
    }
}
