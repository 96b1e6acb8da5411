// Stand-in for the FMOD Studio API (outside code, not served by any registry): event instances keep
// their state; no sound is made.
using UnityEngine;

namespace FMOD {
    /// <summary>Where a sound is in the world.</summary>
    public struct ATTRIBUTES_3D {
        public Vector3 position, forward, up;
    }
}

namespace FMOD.Studio {
    public enum PLAYBACK_STATE { PLAYING, STOPPED }
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    /// <summary>A handle to an object of the audio system.</summary>
    public class HandleBase { }

    /// <summary>
    /// One playing copy of an event, made stopped. With no sound a fade-out ends at once, so stop
    /// stops in either mode. After release the instance keeps its last state and ignores calls.
    /// </summary>
    public class EventInstance : HandleBase {
        PLAYBACK_STATE _state = PLAYBACK_STATE.STOPPED;
        ATTRIBUTES_3D _attributes;
        bool _released;

        /// <summary>The event this instance plays.</summary>
        public string path { get; private set; }

        internal EventInstance(string path) { this.path = path; }

        public void start() { if (!_released) _state = PLAYBACK_STATE.PLAYING; }
        public void stop(STOP_MODE mode) { if (!_released) _state = PLAYBACK_STATE.STOPPED; }
        public void release() { _released = true; }
        public void getPlaybackState(ref PLAYBACK_STATE state) { state = _state; }
        public void set3DAttributes(ATTRIBUTES_3D attributes) { if (!_released) _attributes = attributes; }
    }
}
