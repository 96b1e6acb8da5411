// Stands in for the strange IoC library (outside code, no registry serves it); written from the game's calls.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl {
    /// <summary>
    /// Listeners run in the order added (a listener is added once). Adding or removing during a
    /// dispatch is safe: the dispatch runs the listeners it started with, less those removed since.
    /// Commands bound to the signal run before the listeners.
    /// </summary>
    public abstract class BaseSignal {
        Delegate[] _listeners = new Delegate[0];
        internal Action<object[]> _commands;

        protected void Add(Delegate listener) {
            if (listener == null || Array.IndexOf(_listeners, listener) >= 0) return;
            var next = new Delegate[_listeners.Length + 1];
            _listeners.CopyTo(next, 0);
            next[_listeners.Length] = listener;
            _listeners = next;
        }

        protected void Remove(Delegate listener) {
            int i = Array.IndexOf(_listeners, listener);
            if (i < 0) return;
            var next = new List<Delegate>(_listeners);
            next.RemoveAt(i);
            _listeners = next.ToArray();
        }

        public void RemoveAllListeners() { _listeners = new Delegate[0]; }

        protected IEnumerable<Delegate> Listeners(Func<object[]> args) {
            // Commands run here, before any listener, and the argument array is built only for
            // them; strange IoC itself calls the listeners first and its bound commands after.
            if (_commands != null) _commands(args());
            // A listener removed mid-dispatch is skipped here; strange IoC holds listeners in a
            // multicast delegate, which still runs every one it started with.
            Delegate[] all = _listeners;
            foreach (Delegate d in all)
                if (ReferenceEquals(all, _listeners) || Array.IndexOf(_listeners, d) >= 0) yield return d;
        }
    }

    public class Signal : BaseSignal {
        public void AddListener(Action listener) { Add(listener); }
        public void RemoveListener(Action listener) { Remove(listener); }
        public void Dispatch() { foreach (Delegate d in Listeners(() => new object[0])) ((Action)d)(); }
    }

    public class Signal<T> : BaseSignal {
        public void AddListener(Action<T> listener) { Add(listener); }
        public void RemoveListener(Action<T> listener) { Remove(listener); }
        public void Dispatch(T a) { foreach (Delegate d in Listeners(() => new object[] { a })) ((Action<T>)d)(a); }
    }

    public class Signal<T, U> : BaseSignal {
        public void AddListener(Action<T, U> listener) { Add(listener); }
        public void RemoveListener(Action<T, U> listener) { Remove(listener); }
        public void Dispatch(T a, U b) { foreach (Delegate d in Listeners(() => new object[] { a, b })) ((Action<T, U>)d)(a, b); }
    }

    public class Signal<T, U, V> : BaseSignal {
        public void AddListener(Action<T, U, V> listener) { Add(listener); }
        public void RemoveListener(Action<T, U, V> listener) { Remove(listener); }
        public void Dispatch(T a, U b, V c) { foreach (Delegate d in Listeners(() => new object[] { a, b, c })) ((Action<T, U, V>)d)(a, b, c); }
    }

    public class Signal<T, U, V, W> : BaseSignal {
        public void AddListener(Action<T, U, V, W> listener) { Add(listener); }
        public void RemoveListener(Action<T, U, V, W> listener) { Remove(listener); }
        public void Dispatch(T a, U b, V c, W d) {
            foreach (Delegate l in Listeners(() => new object[] { a, b, c, d })) ((Action<T, U, V, W>)l)(a, b, c, d);
        }
    }
}
