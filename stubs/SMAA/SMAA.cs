// Stand-in for the SMAA anti-aliasing image-effect asset (outside code, not served by any registry):
// a component to turn on or off; nothing is drawn.
using UnityEngine;

namespace Smaa {
    public class SMAA : MonoBehaviour { }
}
