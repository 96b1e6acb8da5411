// Stands in for the strange IoC library (outside code, no registry serves it); written from the game's calls.
using System.Collections.Generic;
using strange.extensions.context.impl;
using UnityEngine;

namespace strange.extensions.mediation.impl {
    /// <summary>
    /// On Awake, and on Start if it had none at Awake, a view finds its context: the nearest
    /// ContextView up its parents whose context is set, else the first live context (for objects
    /// made at the scene's root). The context injects it and makes its mediators. On OnDestroy the
    /// mediators are removed.
    /// </summary>
    public class View : MonoBehaviour {
        Context _context;
        internal readonly List<Mediator> _mediators = new List<Mediator>();

        protected virtual void Awake() { FindContext(false); }
        protected virtual void Start() { if (_context == null) FindContext(true); }
        protected virtual void OnDestroy() { if (_context != null) _context.RemoveView(this); }

        void FindContext(bool lastTry) {
            for (Transform t = transform; t != null && _context == null; t = t.parent) {
                ContextView cv = t.GetComponent<ContextView>();
                if (cv != null) _context = cv.context;
            }
            if (_context == null) _context = Context.FirstLive();
            if (_context != null) _context.AddView(this);
            else if (lastTry) Debug.LogWarning(GetType().Name + " on " + name + " found no context; it is not injected");
        }
    }
}
