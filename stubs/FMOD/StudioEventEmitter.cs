// Stand-in for FMOD for Unity's emitter component (outside code, not served by any registry): Play
// starts an instance of the event set on it in the scene; no sound is made.
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity {
    public class StudioEventEmitter : MonoBehaviour {
        [SerializeField] string _event;
        EventInstance _instance;

        public void Play() {
            if (_instance == null) _instance = RuntimeManager.CreateInstance(_event);
            _instance.start();
        }
    }
}
