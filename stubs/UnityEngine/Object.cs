// Stand-in for UnityEngine.Object (engine host, not served by any registry): names, destroyed-is-null
// comparisons, Destroy at the end of the frame, Instantiate copying an object with its children.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        internal bool _destroyed;
        string _name = "";
        public HideFlags hideFlags { get; set; }

        public string name {
            get { return this is Component c ? c.gameObject.name : _name; }
            set { if (this is Component c) c.gameObject.name = value; else _name = value; }
        }

        /// <summary>
        /// The runtime's identity hash can repeat between live objects, so IDs here are not
        /// guaranteed distinct; Unity's instance IDs are unique while the objects exist.
        /// </summary>
        public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u ? this == u : (o == null && IsNull(this)); }
        public override int GetHashCode() { return GetInstanceID(); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineLoop.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineLoop.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj) {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent == null) go._keepOnLoad = true;
            else Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object {
            var all = new List<T>();
            foreach (GameObject go in EngineLoop.SceneObjects())
                if (go.activeInHierarchy) {
                    if (go is T g) all.Add(g);
                    foreach (Component c in go._components) if (c is T t && !c._destroyed) all.Add(t);
                }
            return all.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Copy(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Copy(original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            return Instantiate(original, position, rotation, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
            T copy = (T)Copy(original, parent, position, rotation);
            return copy;
        }

        static Object Copy(Object original, Transform parent, Vector3? position = null, Quaternion? rotation = null) {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) {
                // An object with no GameObject is copied by MemberwiseClone, so its reference-type
                // fields are shared with the original; Unity's Instantiate gives the clone its own
                // copy of the serialized data.
                Object clone = (Object)original.MemberwiseClone();
                clone._name = original._name + "(Clone)";
                return clone;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = GameObject.CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.ToList()) if (pair.Key is Component) SerializedFields.CopyFields(pair.Key, pair.Value, map);
            Transform t = copy.transform;
            t.SetParent(parent, false);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            copy.Wake();
            return original is GameObject ? copy : map[original];
        }
    }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
}
