// Stands in for the strange IoC library (outside code, no registry serves it); written from the game's calls.
using UnityEngine;

namespace strange.extensions.context.impl {
    /// <summary>The component whose GameObject roots a context; views under it register with that context.</summary>
    public class ContextView : MonoBehaviour {
        public Context context { get; set; }
    }
}
