// Stands in for the strange IoC library (outside code, no registry serves it); written from the game's calls.
using System;
using System.Collections.Generic;

namespace strange.extensions.mediation.impl {
    public class MediationBinding {
        internal readonly List<Type> mediators = new List<Type>();
        public MediationBinding To<T>() where T : Mediator { mediators.Add(typeof(T)); return this; }
    }

    /// <summary>Binds a view class to mediators; a view of that class or a subclass of it gets them.</summary>
    public class MediationBinder {
        readonly Dictionary<Type, MediationBinding> _bindings = new Dictionary<Type, MediationBinding>();

        public MediationBinding Bind<T>() where T : View {
            if (!_bindings.TryGetValue(typeof(T), out MediationBinding b)) _bindings[typeof(T)] = b = new MediationBinding();
            return b;
        }

        /// <summary>The mediator types for a view class, its own bindings first, then its bases'.</summary>
        internal IEnumerable<Type> MediatorsFor(Type viewType) {
            for (Type t = viewType; t != null && t != typeof(View).BaseType; t = t.BaseType)
                if (_bindings.TryGetValue(t, out MediationBinding b))
                    foreach (Type m in b.mediators) yield return m;
        }
    }
}
