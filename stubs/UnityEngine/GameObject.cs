// Stand-in for UnityEngine.GameObject (engine host, not served by any registry): components, tags,
// layers and active state; messages reach its components through EngineLoop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _isAsset;
        internal bool _keepOnLoad;
        bool _activeSelf = true;

        /// <summary>
        /// Any int is kept as the layer here; Unity accepts only 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag that is not defined in its
        /// tag list is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Every object reports the active scene here, while Unity reports the scene the object
        /// belongs to, such as the DontDestroyOnLoad scene.
        /// </summary>
        public Scene scene { get { return SceneManager.GetActiveScene(); } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, false) {
            EngineLoop.Register(this);
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset) {
            this.name = name;
            _isAsset = asset;
            transform = (Transform)Attach(typeof(Transform));
        }

        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy {
            get {
                if (!_activeSelf || _destroyed) return false;
                Transform p = transform.parent;
                return p == null ? !_isAsset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value) {
            if (_activeSelf == value) return;
            var before = EngineLoop.ActiveStates(this);
            _activeSelf = value;
            EngineLoop.ActiveChanged(before);
        }

        public bool CompareTag(string t) { return tag == t; }

        Component Attach(Type t) {
            var c = (Component)Activator.CreateInstance(t, true);
            c._gameObject = this;
            SerializedFields.InitFields(c);
            _components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t) {
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = Attach(t);
            if (activeInHierarchy) EngineLoop.Awaken(c);
            return c;
        }

        internal IEnumerable<Component> Live(Type t) {
            return _components.Where(c => !c._destroyed && t.IsInstanceOfType(c));
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t) { return Live(t).FirstOrDefault(); }
        public T[] GetComponents<T>() { return Live(typeof(T)).Cast<T>().ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>(bool includeInactive = false) {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            var list = new List<T>();
            Collect(this, typeof(T), includeInactive, list);
            return list.ToArray();
        }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }
        static void Collect<T>(GameObject go, Type t, bool inactive, List<T> into) {
            if (!inactive && !go.activeInHierarchy) return;
            into.AddRange(go.Live(t).Cast<T>());
            foreach (Transform child in go.transform._children.ToList()) Collect(child.gameObject, t, inactive, into);
        }

        /// <summary>
        /// Inactive parents are searched too here, while Unity's GetComponentInParent without
        /// includeInactive returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>() {
            for (Transform p = transform; p != null; p = p.parent) {
                var found = p.gameObject.Live(typeof(T)).FirstOrDefault();
                if (found != null) return (T)(object)found;
            }
            return default(T);
        }

        /// <summary>Copies this object and its children with their components; fields are copied later.</summary>
        internal static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map) {
            var copy = new GameObject(src.name, true) { layer = src.layer, tag = src.tag, _activeSelf = src._activeSelf };
            map[src] = copy;
            map[src.transform] = copy.transform;
            copy.transform.CopyLocal(src.transform);
            foreach (Component c in src._components)
                if (!(c is Transform) && !c._destroyed) map[c] = copy.Attach(c.GetType());
            foreach (Transform child in src.transform._children) {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>Brings a copied tree into the scene, running Awake and OnEnable as Unity does.</summary>
        internal void Wake() {
            if (transform.parent == null || !transform.parent.gameObject._isAsset) MarkScene();
            var before = EngineLoop.ActiveStates(this);
            foreach (var key in before.Keys.ToList()) before[key] = false;
            EngineLoop.ActiveChanged(before);
        }
        void MarkScene() {
            if (!_isAsset) return;
            _isAsset = false;
            EngineLoop.Register(this);
            foreach (Transform c in transform._children) c.gameObject.MarkScene();
        }
    }
}
