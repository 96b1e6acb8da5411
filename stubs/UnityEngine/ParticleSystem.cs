// Stand-in for UnityEngine.ParticleSystem (engine host, not served by any registry): keeps whether
// it plays and its emission settings; no particles are made, so a system is alive while it plays.
namespace UnityEngine {
    /// <summary>Plays from the start, as with the engine's play-on-awake.</summary>
    public class ParticleSystem : Component {
        [SerializeField] bool _emissionEnabled = true;
        [SerializeField] float _emissionRate = 10f;
        bool _playing = true;
        /// <summary>Size and lifetime (seconds) that new particles start with.</summary>
        public float startSize = 1f, startLifetime = 5f;

        /// <summary>A view on this system's emission settings: setting a copy's members sets the system's.</summary>
        public struct EmissionModule {
            internal ParticleSystem _system;
            public bool enabled {
                get { return _system._emissionEnabled; }
                set { _system._emissionEnabled = value; }
            }
            /// <summary>Particles a second.</summary>
            public float rate {
                get { return _system._emissionRate; }
                set { _system._emissionRate = value; }
            }
        }

        /// <summary>A value that may vary over a particle's life; here a constant, read as a float.</summary>
        public struct MinMaxCurve {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator float(MinMaxCurve curve) { return curve.constant; }
        }

        public EmissionModule emission { get { return new EmissionModule { _system = this }; } }

        /// <summary>Plays this system and the ones below it.</summary>
        public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p._playing = true; }
        /// <summary>Stops this system and the ones below it.</summary>
        public void Stop() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p._playing = false; }
        /// <summary>True while this system or one below it plays.</summary>
        public bool IsAlive() {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p._playing) return true;
            return false;
        }
    }
}
