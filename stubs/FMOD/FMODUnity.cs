// Stand-in for the FMOD for Unity integration (outside code, not served by any registry): instances
// are made without sound banks, and one-shot plays are recorded instead of heard.
using System;
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity {
    /// <summary>Marks a string field as the path of an audio event.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EventRefAttribute : Attribute { }

    public static class RuntimeUtils {
        public static FMOD.ATTRIBUTES_3D To3DAttributes(GameObject go) {
            Transform t = go.transform;
            return new FMOD.ATTRIBUTES_3D { position = t.position, forward = t.forward, up = t.up };
        }
    }

    public static class RuntimeManager {
        /// <summary>Part of the stand-in, not of the integration: every one-shot played, in order.</summary>
        public static readonly List<(string path, Vector3 position)> oneShots = new List<(string, Vector3)>();

        public static EventInstance CreateInstance(string path) { return new EventInstance(path); }
        public static void PlayOneShot(string path, Vector3 position) { oneShots.Add((path, position)); }
    }
}
