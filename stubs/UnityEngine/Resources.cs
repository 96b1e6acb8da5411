// Stand-in for UnityEngine.Resources and TextAsset (engine host, not served by any registry): a
// data file under Resources/ beside the program loads as a TextAsset; a prefab or other art is a
// blank placeholder, a GameObject kept out of the scene with the component the load asks for.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public class TextAsset : Object {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        static Object Load(string path, Type t) {
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir)
                ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file != null && t.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) {
                var go = new GameObject(Path.GetFileName(path), true);
                return t == typeof(GameObject) ? go : go.GetComponent(t) ?? go.AddComponent(t);
            }
            return null;
        }
    }
}
