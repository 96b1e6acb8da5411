// Stands in for the strange IoC library (outside code, no registry serves it); written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl {
    /// <summary>
    /// A single binder keeps bindings from a type and an optional name to a class, a value or a
    /// lazily made singleton, and rebuilds its lookup index after any change. Resolving a binding
    /// fills the made object's [Inject] properties from other bindings, then calls its
    /// [PostConstruct] methods. Which properties and methods are involved in each type is worked
    /// out once per type, base classes first, and shared by all binders.
    /// </summary>
    public class InjectionException : Exception {
        public InjectionException(string message) : base(message) { }
    }

    public class InjectionBinding : IInjectionBinding {
        readonly InjectionBinder _binder;
        internal readonly Type type;
        internal Type to;
        internal object name, value, instance;
        internal bool hasValue, singleton;

        internal InjectionBinding(InjectionBinder binder, Type type) { _binder = binder; this.type = type; }

        public IInjectionBinding To<T>() { to = typeof(T); return Changed(); }
        public IInjectionBinding ToName(object name) { this.name = name; return Changed(); }
        public IInjectionBinding ToValue(object value) { this.value = value; hasValue = true; return Changed(); }
        public IInjectionBinding ToSingleton() { singleton = true; return Changed(); }
        IInjectionBinding Changed() { _binder._index = null; return this; }
    }

    /// <summary>
    /// Bindings by type and name (names compare with Equals, so enum values of different enum types
    /// never match). The latest binding for a type and name wins. Singletons and bound values are
    /// injected once, when first handed out; instances of a bound type are made and injected per request.
    /// </summary>
    public class InjectionBinder : IInjectionBinder, IInjector {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const BindingFlags Raw = BindingFlags.DoNotWrapExceptions;
        sealed class Plan {
            internal readonly List<(PropertyInfo prop, MethodInfo set, object name)> props = new List<(PropertyInfo, MethodInfo, object)>();
            internal readonly List<MethodInfo> posts = new List<MethodInfo>();
        }
        static readonly Dictionary<Type, Plan> _plans = new Dictionary<Type, Plan>();

        readonly List<InjectionBinding> _bindings = new List<InjectionBinding>();
        readonly HashSet<object> _injected = new HashSet<object>(ReferenceEqualityComparer.Instance);
        internal Dictionary<(Type, object), InjectionBinding> _index;

        public InjectionBinder() { Bind<IInjectionBinder>().ToValue(this); }

        public IInjector injector { get { return this; } }
        /// <summary>As a view's own waking would: an object already injected is left as it is.</summary>
        public object Inject(object target) { InjectOnce(target); return target; }

        public IInjectionBinding Bind<T>() { return Bind(typeof(T)); }
        internal IInjectionBinding Bind(Type type) {
            var b = new InjectionBinding(this, type);
            _bindings.Add(b);
            _index = null;
            return b;
        }

        internal InjectionBinding GetBinding(Type type, object name) {
            if (_index == null) {
                _index = new Dictionary<(Type, object), InjectionBinding>();
                foreach (InjectionBinding b in _bindings) _index[(b.type, b.name)] = b;
            }
            _index.TryGetValue((type, name), out InjectionBinding found);
            return found;
        }

        public T GetInstance<T>() { return (T)GetInstance(typeof(T), null); }
        public T GetInstance<T>(object name) { return (T)GetInstance(typeof(T), name); }
        public object GetInstance(Type type, object name) {
            InjectionBinding b = GetBinding(type, name);
            if (b == null) throw new InjectionException("Nothing is bound to " + Describe(type, name));
            if (b.hasValue) { InjectOnce(b.value); return b.value; }
            if (!b.singleton) {
                object made = Make(b.to ?? b.type);
                Inject(made, null);
                return made;
            }
            if (b.instance == null) {
                b.instance = Make(b.to ?? b.type);
                InjectOnce(b.instance);
            }
            return b.instance;
        }

        static string Describe(Type type, object name) {
            return type.FullName + (name == null ? "" : " named " + name.GetType().Name + "." + name);
        }

        static object Make(Type type) {
            if (type.IsAbstract || type.IsInterface)
                throw new InjectionException("Cannot make " + type.FullName + ": bind it To a class, a value or a singleton");
            return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | Raw, null, null, null);
        }

        /// <summary>Injects an object unless it was injected before (values, singletons, views).</summary>
        internal void InjectOnce(object target) {
            if (target != null && !target.GetType().IsValueType && _injected.Add(target)) Inject(target, null);
        }

        /// <summary>
        /// Sets every [Inject] property, then calls every [PostConstruct] method. An unnamed
        /// property whose type is in extras gets that value instead of a binding's.
        /// </summary>
        internal void Inject(object target, Dictionary<Type, object> extras) {
            Plan plan = PlanFor(target.GetType());
            foreach (var (prop, set, name) in plan.props) {
                object v;
                if (name != null || extras == null || !extras.TryGetValue(prop.PropertyType, out v)) {
                    if (GetBinding(prop.PropertyType, name) == null)
                        throw new InjectionException(target.GetType().FullName + "." + prop.Name + ": nothing is bound to " + Describe(prop.PropertyType, name));
                    v = GetInstance(prop.PropertyType, name);
                }
                set.Invoke(target, Raw, null, new[] { v }, null);
            }
            foreach (MethodInfo m in plan.posts) m.Invoke(target, Raw, null, null, null);
        }

        static Plan PlanFor(Type type) {
            if (_plans.TryGetValue(type, out Plan plan)) return plan;
            plan = new Plan();
            var seen = new HashSet<MethodInfo>();
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain) {
                foreach (PropertyInfo p in t.GetProperties(All)) {
                    var attr = p.GetCustomAttribute<InjectAttribute>(true);
                    MethodInfo set = p.GetSetMethod(true);
                    if (attr != null && set != null && seen.Add(set.GetBaseDefinition())) plan.props.Add((p, set, attr.name));
                }
                foreach (MethodInfo m in t.GetMethods(All))
                    if (m.IsDefined(typeof(PostConstructAttribute), true) && seen.Add(m.GetBaseDefinition())) plan.posts.Add(m);
            }
            _plans[type] = plan;
            return plan;
        }
    }
}
