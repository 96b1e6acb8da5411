// Stand-in for UnityEngine.Screen (engine host, not served by any registry): a display that keeps the
// mode set on it. Nothing is drawn.
namespace UnityEngine {
    public static class Screen {
        /// <summary>The display's modes, smallest first; the host or a test may set them.</summary>
        public static Resolution[] resolutions { get; set; }
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        static Screen() { ResetScreen(); }

        /// <summary>The engine's start values (EngineLoop.Reset): full screen in the largest mode.</summary>
        internal static void ResetScreen() {
            resolutions = new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
            SetResolution(1920, 1080, true);
        }

        public static Resolution currentResolution {
            get { return new Resolution { width = width, height = height }; }
        }

        public static void SetResolution(int width, int height, bool fullscreen) {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
