// Stand-in for the post-processing stack's camera component (UnityEngine.PostProcessing; outside
// code, not served by any registry): a component to turn on or off; nothing is drawn.
namespace UnityEngine.PostProcessing {
    public class PostProcessingBehaviour : MonoBehaviour { }
}
