// Stand-in for UnityEngine.AnimationCurve and Keyframe (engine host, not served by any registry):
// real evaluation, cubic Hermite between keys by their tangents, clamped outside the first and last.
using System;

namespace UnityEngine {
    public struct Keyframe {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent) {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve {
        [SerializeField] Keyframe[] _keys;

        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { _keys = keys; }

        /// <summary>An empty curve gives 0.</summary>
        public float Evaluate(float time) {
            if (_keys == null || _keys.Length == 0) return 0f;
            if (time <= _keys[0].time) return _keys[0].value;
            for (int i = 1; i < _keys.Length; i++) {
                Keyframe a = _keys[i - 1], b = _keys[i];
                if (time > b.time) continue;
                float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
                return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
                    + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
            }
            return _keys[_keys.Length - 1].value;
        }
    }
}
