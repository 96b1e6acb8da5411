// Stand-in for UnityEngine.Renderer and Material (engine host, not served by any registry): plain
// objects that keep what is set on them; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>Named colour, float, vector and texture properties; a property never set reads as zero.</summary>
    public class Material : Object {
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        internal Renderer _owner;

        internal Material() { name = "Default-Material"; }
        public Material(Shader shader) { name = shader.name; this.shader = shader; }
        internal Material(Material source) {
            name = source.name + " (Instance)";
            shader = source.shader;
            _colors = new Dictionary<string, Color>(source._colors);
            _values = new Dictionary<string, object>(source._values);
        }

        public Shader shader { get; set; }
        public Color GetColor(string name) { return _colors.TryGetValue(name, out Color c) ? c : default(Color); }
        public void SetColor(string name, Color value) { _colors[name] = value; }
        public float GetFloat(string name) { return _values.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void SetFloat(string name, float value) { _values[name] = value; }
        /// <summary>Kept as a float, as shaders hold it.</summary>
        public void SetInt(string name, int value) { _values[name] = (float)value; }
        public void SetVector(string name, Vector4 value) { _values[name] = value; }
        public void SetTexture(string name, Texture value) { _values[name] = value; }
    }

    /// <summary>
    /// Starts with one blank material, the placeholder for the art a prefab would give it. Reading
    /// material or materials swaps shared materials for copies owned by this renderer, once.
    /// </summary>
    public class Renderer : Component {
        [SerializeField] bool _enabled = true;
        [SerializeField] Material[] _materials = { new Material() };

        public bool enabled {
            get { return _enabled; }
            set { _enabled = value; }
        }
        public Material[] sharedMaterials {
            get { return _materials.ToArray(); }
            set { _materials = value.ToArray(); }
        }
        public Material material {
            get { return Own(0); }
            set { _materials[0] = value; if (value != null) value._owner = this; }
        }
        public Material[] materials {
            get {
                for (int i = 0; i < _materials.Length; i++) Own(i);
                return _materials.ToArray();
            }
        }

        Material Own(int i) {
            if (_materials[i] != null && _materials[i]._owner != this) _materials[i] = new Material(_materials[i]) { _owner = this };
            return _materials[i];
        }
    }
}
