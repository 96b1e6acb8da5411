// Stand-in for UnityEngine.Component and Behaviour (engine host, not served by any registry):
// the lookups go to the GameObject; a Behaviour's enabled flag sends OnEnable and OnDisable.
using System.Collections.Generic;

namespace UnityEngine {
    public class Component : Object {
        internal GameObject _gameObject;
        /// <summary>
        /// A destroyed component still returns its GameObject and Transform here, where Unity
        /// throws a MissingReferenceException.
        /// </summary>
        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public bool CompareTag(string t) { return _gameObject.CompareTag(t); }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(System.Type t) { return _gameObject.GetComponent(t); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { _gameObject.GetComponents(results); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { _gameObject.GetComponentsInChildren(includeInactive, results); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component {
        [SerializeField] bool _enabled = true;
        internal bool _awoken, _started, _onEnabled;
        public bool enabled {
            get { return _enabled; }
            set {
                if (_enabled == value) return;
                _enabled = value;
                if (_awoken && _gameObject.activeInHierarchy) EngineLoop.SetEnabled(this, value);
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; } }
    }
}
