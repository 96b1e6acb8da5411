// Stands in for the strange IoC library (outside code, no registry serves it); written from the game's calls.
using UnityEngine;

namespace strange.extensions.mediation.impl {
    /// <summary>Added to a view's GameObject by the context, injected (the view included), then registered.</summary>
    public class Mediator : MonoBehaviour {
        internal View _view;
        public virtual void OnRegister() { }
        public virtual void OnRemove() { }
    }
}
