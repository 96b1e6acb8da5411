// Stand-in for UnityEngine.RenderSettings and FogMode (engine host, not served by any registry):
// keeps what is set on it.
namespace UnityEngine {
    public enum FogMode { ExponentialSquared = 3 }

    public static class RenderSettings {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogDensity { get; set; } = 0.01f;
        public static Color fogColor { get; set; }
    }
}
