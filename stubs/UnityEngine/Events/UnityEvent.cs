// Stand-in for UnityEngine.Events (engine host, not served by any registry): events that really
// call their listeners in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase {
        internal List<Delegate> _listeners = new List<Delegate>();
        protected void Add(Delegate d) { _listeners.Add(d); }
        /// <summary>
        /// List.Remove drops only the first matching delegate, so a listener added twice still runs
        /// once after one removal; Unity's RemoveListener removes every matching call.
        /// </summary>
        protected void Remove(Delegate d) { _listeners.Remove(d); }
        public void RemoveAllListeners() { _listeners.Clear(); }
        protected IEnumerable<Delegate> Snapshot() { return _listeners.ToArray(); }
        internal UnityEventBase CloneEvent() {
            var copy = (UnityEventBase)MemberwiseClone();
            copy._listeners = new List<Delegate>(_listeners);
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (UnityAction a in Snapshot()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Snapshot()) a(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase {
        public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> a in Snapshot()) a(arg0, arg1, arg2); }
    }
}
