// Stand-in for UnityEngine.Shader (engine host, not served by any registry): a named shader; the
// shaders are the game's art, so Find gives one shader object per name.
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class Shader : Object {
        static readonly Dictionary<string, Shader> _found = new Dictionary<string, Shader>();

        public static Shader Find(string name) {
            if (!_found.TryGetValue(name, out Shader s)) _found[name] = s = new Shader { name = name };
            return s;
        }
    }
}
