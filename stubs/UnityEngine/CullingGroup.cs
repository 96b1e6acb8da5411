// Stand-in for UnityEngine.CullingGroup, CullingGroupEvent and BoundingSphere (engine host, not
// served by any registry): keeps what is set on it; nothing is culled, so no state change is sent.
namespace UnityEngine {
    public struct BoundingSphere {
        public Vector3 position;
        public float radius;
        public BoundingSphere(Vector3 pos, float rad) { position = pos; radius = rad; }
    }

    public struct CullingGroupEvent {
        public int index { get; internal set; }
        public bool isVisible { get; internal set; }
    }

    public class CullingGroup : System.IDisposable {
        public delegate void StateChanged(CullingGroupEvent sphere);

        BoundingSphere[] _spheres;
        int _count;
        float[] _distances;
        Transform _reference;

        public StateChanged onStateChanged { get; set; }
        public Camera targetCamera { get; set; }

        public void SetBoundingSpheres(BoundingSphere[] array) { _spheres = array; }
        public void SetBoundingSphereCount(int count) { _count = count; }
        public void SetBoundingDistances(float[] distances) { _distances = distances; }
        public void SetDistanceReferencePoint(Transform point) { _reference = point; }
        public void Dispose() { _spheres = null; onStateChanged = null; }
    }
}
