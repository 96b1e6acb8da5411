// Stand-in for UnityEngine.Light (engine host, not served by any registry): keeps what is set on it.
namespace UnityEngine {
    public class Light : Behaviour {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }
}
