// Part of the UnityEngine stand-in, not an engine type: what the engine's serializer does for a
// component. A new component gets its serializable fields made (events, lists, arrays, strings,
// plain [Serializable] classes), and Instantiate copies serialized fields, pointing references into
// the copied hierarchy at the copies. The engine's own components keep their state in properties,
// which it serializes; a plain object that isn't [Serializable] is not serialized, so a copy keeps
// its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    internal static class SerializedFields {
        static IEnumerable<FieldInfo> Fields(Type t) {
            for (; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        static bool IsSerialized(FieldInfo f) {
            if (f.Name.Contains("<")) return f.Name.EndsWith(">k__BackingField") && (f.DeclaringType.Namespace ?? "").StartsWith("UnityEngine");
            if (f.IsNotSerialized || f.IsInitOnly) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static bool IsPlain(Type t) {
            return !t.IsAbstract && !t.IsInterface && !typeof(Object).IsAssignableFrom(t)
                && (t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine.Events")
                && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        /// <summary>Fills null serialized fields as the engine's deserializer would.</summary>
        internal static void InitFields(object o, int depth = 0) {
            if (depth > 6) return;
            foreach (FieldInfo f in Fields(o.GetType())) {
                if (f.GetValue(o) != null) continue;
                Type t = f.FieldType;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (t.IsClass && IsPlain(t) && t != o.GetType()) {
                    v = Activator.CreateInstance(t, true);
                    InitFields(v, depth + 1);
                }
                if (v != null) f.SetValue(o, v);
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
            foreach (FieldInfo f in Fields(from.GetType())) {
                object v = f.GetValue(from);
                if (!Unserialized(v)) f.SetValue(to, CopyValue(v, map));
            }
        }

        /// <summary>A class the engine doesn't serialize: not its own object, a list, an event or [Serializable].</summary>
        static bool Unserialized(object v) {
            Type t = v?.GetType();
            return t != null && t.IsClass && !(v is Object) && !(v is string) && !(v is Array) && !(v is IList)
                && !(v is Events.UnityEventBase) && !IsPlain(t);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map) {
            if (v == null) return null;
            if (v is Object u) return map.TryGetValue(u, out Object m) ? m : u;
            if (v is Events.UnityEventBase e) return e.CloneEvent();
            Type t = v.GetType();
            if (v is Array a) {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) if (!Unserialized(a.GetValue(i))) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(Unserialized(item) ? null : CopyValue(item, map));
                return list;
            }
            if (t.IsClass && t != typeof(string) && IsPlain(t) && t.Namespace != "UnityEngine.Events") {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }
}
