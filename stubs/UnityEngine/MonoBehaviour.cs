// Stand-in for UnityEngine.MonoBehaviour, Coroutine and the yield instructions (engine host, not
// served by any registry): coroutines are stepped by EngineLoop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null && ReferenceEquals(routine._owner, this)) routine._stopped = true; }
        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, routine); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction {
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal MonoBehaviour _owner;
        internal bool _stopped, _done, _endOfFrame;
        internal float _resumeAt;
        internal int _frame;
        internal Coroutine _waitFor;
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Waits in unscaled time: a nested routine that runs on until then, as the engine's does.</summary>
    public sealed class WaitForSecondsRealtime : IEnumerator {
        readonly float _until;
        public WaitForSecondsRealtime(float time) { _until = Time.unscaledTime + time; }
        public object Current { get { return null; } }
        public bool MoveNext() { return _until > Time.unscaledTime + EngineLoop.Epsilon; }
        public void Reset() { }
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = EngineLoop.Step;
        /// <summary>How fast scaled time runs: 0 stops deltaTime and time; unscaled time goes on.</summary>
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}
