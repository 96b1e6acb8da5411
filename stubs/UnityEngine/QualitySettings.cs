// Stand-in for UnityEngine.QualitySettings (engine host, not served by any registry): keeps what is set on it.
namespace UnityEngine {
    public static class QualitySettings {
        /// <summary>The project's quality levels; the host or a test may set them.</summary>
        public static string[] names { get; set; }
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; }
        public static int pixelLightCount { get; set; }

        static QualitySettings() { ResetSettings(); }

        /// <summary>The engine's start values (EngineLoop.Reset).</summary>
        internal static void ResetSettings() {
            names = new[] { "Default" };
            antiAliasing = 0;
            vSyncCount = 1;
            pixelLightCount = 4;
        }

        /// <summary>The running level is the highest of names.</summary>
        public static int GetQualityLevel() { return names.Length - 1; }
    }
}
