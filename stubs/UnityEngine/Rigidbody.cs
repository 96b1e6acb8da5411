// Stand-in for the Unity engine's physics bodies (engine host, not served by any registry): UnityEngine.Rigidbody.
using System;

namespace UnityEngine {
    /// <summary>
    /// Moves its transform by its velocity each physics step. Forces added between steps change
    /// the velocity at the next step (force / mass * step); torque does the same to the angular
    /// velocity, taking the inertia as the mass. No collision response.
    /// </summary>
    public class Rigidbody : Component {
        [SerializeField] float _mass = 1f;
        [SerializeField] float _drag;
        [SerializeField] float _angularDrag = 0.05f;
        [SerializeField] bool _useGravity = true;
        [SerializeField] bool _isKinematic;
        Vector3 _force, _torque;

        public Vector3 velocity { get; set; }
        /// <summary>Radians per second about the world axes.</summary>
        public Vector3 angularVelocity { get; set; }
        public float drag {
            get { return _drag; }
            set { _drag = Math.Max(value, 0f); }
        }
        public bool useGravity {
            get { return _useGravity; }
            set { _useGravity = value; }
        }
        /// <summary>A kinematic body is not moved by the physics step and ignores forces.</summary>
        public bool isKinematic {
            get { return _isKinematic; }
            set { _isKinematic = value; }
        }

        public void AddForce(Vector3 force) { _force += force; }
        public void AddRelativeForce(Vector3 force) { _force += transform.TransformDirection(force); }
        public void AddTorque(Vector3 torque) { _torque += torque; }
        public void AddRelativeTorque(float x, float y, float z) { _torque += transform.TransformDirection(new Vector3(x, y, z)); }

        /// <summary>
        /// A force away from the explosion that falls linearly from explosionForce at its centre to
        /// nothing at explosionRadius, measured to the nearest point of the body's colliders.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
            Vector3 centre = transform.position;
            float distance = Vector3.Distance(explosionPosition, centre);
            foreach (Collider c in GetComponentsInChildren<Collider>())
                if (ReferenceEquals(c.attachedRigidbody, this))
                    distance = Math.Min(distance, Vector3.Distance(explosionPosition, c.Shape().ClosestPoint(explosionPosition)));
            if (explosionRadius > 0f && distance > explosionRadius) return;
            Vector3 direction = (centre - explosionPosition).normalized;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce(direction * (explosionForce * falloff));
        }

        /// <summary>One physics step: forces, gravity and drag change the velocities, which move the transform.</summary>
        internal void Step(float dt) {
            Vector3 force = _force, torque = _torque;
            _force = _torque = Vector3.zero;
            if (_isKinematic) return;
            Vector3 v = velocity + force * (dt / _mass);
            if (_useGravity) v += Physics.gravity * dt;
            v *= 1f / (1f + _drag * dt);
            Vector3 w = angularVelocity + torque * (dt / _mass);
            w *= 1f / (1f + _angularDrag * dt);
            velocity = v;
            angularVelocity = w;
            transform.position += v * dt;
            float angle = w.magnitude * dt * (float)(180.0 / Math.PI);
            if (angle > 0f) transform.rotation = Normalized(Quaternion.AngleAxis(angle, w) * transform.rotation);
        }

        static Quaternion Normalized(Quaternion q) {
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return n < 1e-12f ? Quaternion.identity : new Quaternion { x = q.x / n, y = q.y / n, z = q.z / n, w = q.w / n };
        }
    }
}
