// Part of the UnityEngine stand-in, not an engine type: it does what the engine's player loop does.
// A host or a test calls Frame() (or Run) to run one frame with a fixed time step; Reset() empties
// the scene and restores the engine's start settings. Messages are found by name, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
    public static class EngineLoop {
        public const float Step = 0.02f;
        /// <summary>Float slack for timed waits, so a wait of whole steps ends on its frame.</summary>
        internal const float Epsilon = 1e-4f;
        static readonly List<GameObject> _scene = new List<GameObject>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> _destroys = new List<(Object, float)>();
        /// <summary>Steps of scaled time so far, so that at a scale of 1 time is exactly frameCount * Step.</summary>
        static float _scaledSteps;
        static readonly Dictionary<(Type, string, int), MethodInfo> _messages = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Set by Application.Quit; the host stops when it is set.</summary>
        public static bool quitRequested { get; internal set; }

        public static void Reset() {
            foreach (GameObject go in _scene.ToList()) if (go.transform.parent == null) DestroyNow(go);
            _scene.Clear(); _coroutines.Clear(); _destroys.Clear();
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            _scaledSteps = 0f;
            quitRequested = false;
            SceneManagement.SceneManager.ResetScenes();
            Physics.ResetContacts();
            Resources.UnloadAll();
            QualitySettings.ResetSettings();
            Screen.ResetScreen();
        }

        /// <summary>Application.Quit: the behaviours hear OnApplicationQuit, and the host stops.</summary>
        internal static void Quit() {
            if (quitRequested) return;
            quitRequested = true;
            foreach (GameObject go in SceneObjects()) SendToObject(go, "OnApplicationQuit");
        }

        public static void Run(int frames) { for (int i = 0; i < frames && !quitRequested; i++) Frame(); }

        public static void Frame() {
            // Every frame advances time by exactly Step, whatever real time has passed, while
            // Unity measures frame time from the clock.
            Time.frameCount++;
            Time.unscaledDeltaTime = Step;
            Time.unscaledTime = Time.frameCount * Step;
            _scaledSteps += Time.timeScale;
            Time.deltaTime = Step * Time.timeScale;
            Time.time = _scaledSteps * Step;
            StartPending();
            // FixedUpdate and the physics step run exactly once per frame here, whereas Unity runs
            // them zero or more times per frame to keep pace with elapsed time.
            foreach (Behaviour b in Running()) Send(b, "FixedUpdate");
            Physics.Simulate(Step);
            foreach (Behaviour b in Running()) Send(b, "Update");
            ResumeCoroutines(false);
            foreach (Behaviour b in Running()) Send(b, "LateUpdate");
            Camera.RenderAll();
            ResumeCoroutines(true);
            // Due destroys are carried out only here, after rendering and end-of-frame coroutines;
            // Unity carries out Destroy after the current Update loop but before rendering.
            foreach (var d in _destroys.ToList())
                if (d.at <= Time.time + Epsilon) { _destroys.Remove(d); DestroyNow(d.obj); }
        }

        internal static void Register(GameObject go) { if (!_scene.Contains(go)) _scene.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects() { return _scene.Where(g => !g._destroyed).ToList(); }

        static IEnumerable<Behaviour> Running() {
            return Object.FindObjectsOfType<Behaviour>().Where(b => b._started && b.enabled).ToList();
        }

        static void StartPending() {
            while (true) {
                var pending = Object.FindObjectsOfType<Behaviour>().Where(b => b._awoken && !b._started && b.enabled).ToList();
                if (pending.Count == 0) return;
                foreach (Behaviour b in pending) {
                    if (b._started || !b.isActiveAndEnabled) continue;
                    b._started = true;
                    if (Send(b, "Start") is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
                }
            }
        }

        // --- messages ---

        internal static MethodInfo Find(Type t, string name, int args) {
            if (_messages.TryGetValue((t, name, args), out MethodInfo m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= args);
            _messages[(t, name, args)] = m;
            return m;
        }

        /// <summary>Calls the named message on a component, if its class has it.</summary>
        internal static object Send(Component c, string name, params object[] args) {
            MethodInfo m = Find(c.GetType(), name, args.Length);
            if (m == null) return null;
            try {
                return m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
            } catch (TargetInvocationException e) {
                // An exception from a message is rethrown out of Frame with its original stack
                // trace here; Unity logs it and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        /// <summary>
        /// Sends a message to every enabled behaviour of an active object; trigger and collision
        /// messages reach its disabled behaviours too, as the engine's do.
        /// </summary>
        internal static void SendToObject(GameObject go, string name, params object[] args) {
            if (!go.activeInHierarchy) return;
            bool physics = name.StartsWith("OnTrigger") || name.StartsWith("OnCollision");
            foreach (Behaviour b in go._components.OfType<Behaviour>().ToList())
                if ((b.enabled || physics) && !b._destroyed && b._awoken) Send(b, name, args);
        }

        // --- activation ---

        internal static Dictionary<GameObject, bool> ActiveStates(GameObject root) {
            var states = new Dictionary<GameObject, bool>();
            void Walk(GameObject g) {
                states[g] = g.activeInHierarchy;
                foreach (Transform c in g.transform._children) Walk(c.gameObject);
            }
            Walk(root);
            return states;
        }

        internal static void ActiveChanged(Dictionary<GameObject, bool> before) {
            foreach (var pair in before) {
                GameObject go = pair.Key;
                if (go._destroyed || go.activeInHierarchy == pair.Value) continue;
                if (go.activeInHierarchy) {
                    foreach (Component c in go._components.ToList()) Awaken(c);
                } else {
                    foreach (Behaviour b in go._components.OfType<Behaviour>().ToList()) {
                        StopCoroutines(b as MonoBehaviour, null);
                        SetEnabled(b, false);
                    }
                }
            }
        }

        internal static void Awaken(Component c) {
            if (!(c is Behaviour b) || b._destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b._awoken) {
                b._awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b._onEnabled && !b._destroyed && b.gameObject.activeInHierarchy) {
                b._onEnabled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void SetEnabled(Behaviour b, bool on) {
            if (on) Awaken(b);
            else if (b._onEnabled) { b._onEnabled = false; Send(b, "OnDisable"); }
        }

        // --- destruction ---

        internal static void ScheduleDestroy(Object obj, float t) { _destroys.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj) {
            if (obj._destroyed) return;
            if (obj is GameObject go) {
                foreach (Transform child in go.transform._children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go._components.ToList()) DestroyNow(c);
                go._destroyed = true;
                if (go.transform.parent != null) go.transform.parent._children.Remove(go.transform);
                go.transform._destroyed = true;
                _scene.Remove(go);
            } else if (obj is Component c) {
                // Destroying a Transform silently does nothing here; Unity refuses it with a
                // logged error.
                if (c is Transform) return;
                if (c is Behaviour b) {
                    StopCoroutines(b as MonoBehaviour, null);
                    SetEnabled(b, false);
                    c._destroyed = true;
                    if (b._awoken) Send(b, "OnDestroy");
                }
                c._destroyed = true;
                c.gameObject._components.Remove(c);
            } else {
                obj._destroyed = true;
            }
        }

        // --- coroutines ---

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            var co = new Coroutine { _owner = owner };
            co._stack.Push(routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine) {
            if (owner == null) return;
            foreach (Coroutine co in _coroutines)
                if (ReferenceEquals(co._owner, owner) && (routine == null || co._stack.Contains(routine))) co._stopped = true;
        }

        static void Advance(Coroutine co) {
            co._frame = Time.frameCount;
            co._endOfFrame = false;
            co._waitFor = null;
            co._resumeAt = 0f;
            while (co._stack.Count > 0 && !co._stopped) {
                IEnumerator top = co._stack.Peek();
                bool more;
                try {
                    more = top.MoveNext();
                } catch {
                    co._done = true;
                    // A coroutine's exception ends it and is rethrown to the caller here, where
                    // Unity logs it and stops only that coroutine.
                    throw;
                }
                if (!more) { co._stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co._stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co._resumeAt = Time.time + w._seconds;
                else if (y is WaitForEndOfFrame) co._endOfFrame = true;
                else if (y is Coroutine other) co._waitFor = other;
                return;
            }
            co._done = true;
        }

        static void ResumeCoroutines(bool endOfFrame) {
            foreach (Coroutine co in _coroutines.ToList()) {
                if (co._stopped || co._done || (co._owner != null && (co._owner._destroyed || !co._owner.gameObject.activeInHierarchy))) {
                    co._done = true;
                    _coroutines.Remove(co);
                    continue;
                }
                if (co._endOfFrame != endOfFrame) continue;
                if (!endOfFrame && co._frame == Time.frameCount) continue;
                if (co._resumeAt > Time.time + Epsilon) continue;
                if (co._waitFor != null && !co._waitFor._done) continue;
                Advance(co);
                if (co._done) _coroutines.Remove(co);
            }
        }
    }
}
