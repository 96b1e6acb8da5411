// Stands in for the strange IoC library (outside code, no registry serves it); written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.impl {
    /// <summary>
    /// Holds the binders. A subclass maps its bindings in MapBindings and starts the game in Launch;
    /// Start calls the two in that order.
    /// </summary>
    public class Context {
        static readonly List<Context> _contexts = new List<Context>();
        readonly InjectionBinder _injector = new InjectionBinder();

        public Context(MonoBehaviour contextView) {
            this.contextView = contextView;
            if (contextView is ContextView cv) cv.context = this;
            commandBinder = new CommandBinder(_injector);
            mediationBinder = new MediationBinder();
            _contexts.Add(this);
        }

        public MonoBehaviour contextView { get; private set; }
        public IInjectionBinder injectionBinder { get { return _injector; } }
        public CommandBinder commandBinder { get; private set; }
        public MediationBinder mediationBinder { get; private set; }

        public Context Start() {
            MapBindings();
            Launch();
            return this;
        }

        protected virtual void MapBindings() { }
        protected virtual void Launch() { }

        /// <summary>The earliest context whose view is still in the scene, if any.</summary>
        internal static Context FirstLive() {
            _contexts.RemoveAll(c => c.contextView == null);
            return _contexts.FirstOrDefault();
        }

        /// <summary>Injects the view, then adds, injects and registers each mediator bound to its class.</summary>
        internal void AddView(View view) {
            _injector.InjectOnce(view);
            var self = new Dictionary<Type, object>();
            for (Type t = view.GetType(); t != typeof(View).BaseType; t = t.BaseType) self[t] = view;
            foreach (Type type in mediationBinder.MediatorsFor(view.GetType())) {
                // A copy made by Instantiate already carries an unregistered mediator: reuse it.
                Mediator m = view.GetComponents<Mediator>().FirstOrDefault(x => x.GetType() == type && x._view == null)
                    ?? (Mediator)view.gameObject.AddComponent(type);
                m._view = view;
                view._mediators.Add(m);
                _injector.Inject(m, self);
                m.OnRegister();
            }
        }

        internal void RemoveView(View view) {
            foreach (Mediator m in view._mediators.ToArray()) m.OnRemove();
            view._mediators.Clear();
        }
    }
}
