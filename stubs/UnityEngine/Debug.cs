// Stand-in for UnityEngine.Debug (engine host, not served by any registry): messages go to the
// standard error stream; lines are not drawn.
using System;

namespace UnityEngine {
    public static class Debug {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Application {
        public static void Quit() { EngineLoop.Quit(); }
        /// <summary>Where saved files go; the host or a test may set it.</summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GameData");
    }
}
