// Stands in for the strange IoC library (outside code, no registry serves it); written from the game's calls.
using System;
using System.Collections.Generic;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace strange.extensions.command.impl {
    public class CommandBinding {
        internal readonly List<Type> commands = new List<Type>();
        internal readonly Dictionary<Type, Stack<Command>> pool = new Dictionary<Type, Stack<Command>>();
        internal bool once, pooled;

        public CommandBinding To<T>() where T : Command { commands.Add(typeof(T)); return this; }
        /// <summary>The binding is dropped after its first run.</summary>
        public CommandBinding Once() { once = true; return this; }
        /// <summary>Command instances are kept and reused, so they must not carry state between runs.</summary>
        public CommandBinding Pooled() { pooled = true; return this; }
    }

    /// <summary>
    /// Binds a signal type to commands. The signal type is bound in the injection binder as a
    /// singleton (unless already bound); when that signal dispatches, each bound command runs in
    /// binding order, injected with the dispatch's arguments by their declared types.
    /// </summary>
    public class CommandBinder {
        readonly InjectionBinder _injector;
        readonly Dictionary<Type, List<CommandBinding>> _bindings = new Dictionary<Type, List<CommandBinding>>();

        internal CommandBinder(InjectionBinder injector) { _injector = injector; }

        public CommandBinding Bind<T>() where T : BaseSignal {
            Type signalType = typeof(T);
            if (!_bindings.TryGetValue(signalType, out List<CommandBinding> list)) {
                _bindings[signalType] = list = new List<CommandBinding>();
                if (_injector.GetBinding(signalType, null) == null) _injector.Bind(signalType).ToSingleton();
                Type[] argTypes = ArgTypes(signalType);
                var signal = (BaseSignal)_injector.GetInstance(signalType, null);
                signal._commands += args => Run(list, argTypes, args);
            }
            var binding = new CommandBinding();
            list.Add(binding);
            return binding;
        }

        static Type[] ArgTypes(Type signalType) {
            for (Type t = signalType; t != null; t = t.BaseType)
                if (t.IsGenericType && t.Namespace == typeof(BaseSignal).Namespace) return t.GetGenericArguments();
            return Type.EmptyTypes;
        }

        void Run(List<CommandBinding> list, Type[] argTypes, object[] args) {
            var extras = new Dictionary<Type, object>();
            for (int i = 0; i < argTypes.Length; i++) extras.TryAdd(argTypes[i], args[i]);
            foreach (CommandBinding b in list.ToArray()) {
                if (!list.Contains(b)) continue;
                if (b.once) list.Remove(b);
                foreach (Type type in b.commands) {
                    if (!b.pool.TryGetValue(type, out Stack<Command> free)) b.pool[type] = free = new Stack<Command>();
                    Command c = b.pooled && free.Count > 0 ? free.Pop() : (Command)Activator.CreateInstance(type, true);
                    _injector.Inject(c, extras);
                    c.Execute();
                    if (b.pooled) free.Push(c);
                }
            }
        }
    }
}
