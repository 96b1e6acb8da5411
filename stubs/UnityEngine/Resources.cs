// Stand-in for UnityEngine.Resources and TextAsset (engine host, not served by any registry): a
// data file under Resources/ beside the program loads as a TextAsset; a prefab or other art is a
// blank placeholder, a GameObject kept out of the scene with the component the load asks for; a
// host or test may add parts to it, as the prefab would hold them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public class TextAsset : Object {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Each path loads one asset, the same object on every load, as the engine's do.</summary>
        static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        /// <summary>A new start loads new assets: those of the last (a prefab with its components), still held in statics, read as destroyed.</summary>
        internal static void UnloadAll() {
            foreach (Object asset in _loaded.Values) {
                asset._destroyed = true;
                if (asset is GameObject go) foreach (Component c in go._components) c._destroyed = true;
            }
            _loaded.Clear();
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type t) {
            if (!_loaded.TryGetValue(path, out Object asset) || !asset) {
                string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                asset = file != null ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) }
                    : (Object)new GameObject(Path.GetFileName(path), true);
                _loaded[path] = asset;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(t)) return go.GetComponent(t) ?? go.AddComponent(t);
            return t.IsInstanceOfType(asset) ? asset : null;
        }
    }
}
