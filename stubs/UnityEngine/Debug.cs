// Stand-in for UnityEngine.Debug (engine host, not served by any registry): messages go to the
// standard error stream; lines are not drawn.
using System;

namespace UnityEngine {
    public static class Debug {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application {
        public static void Quit() { EngineLoop.quitRequested = true; }
    }
}
