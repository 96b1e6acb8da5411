// Stand-in for the Unity standard assets' image effects (UnityStandardAssets.ImageEffects; outside
// code, not served by any registry): components that keep their settings; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
    public class Antialiasing : MonoBehaviour { }
    public class Tonemapping : MonoBehaviour { }
    public class Bloom : MonoBehaviour { }

    public class DepthOfField : MonoBehaviour {
        /// <summary>What the focus follows.</summary>
        public Transform focalTransform;
    }
}
