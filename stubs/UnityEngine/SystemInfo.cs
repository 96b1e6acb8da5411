// Stand-in for UnityEngine.SystemInfo (engine host, not served by any registry): a machine that has
// what the game asks for.
namespace UnityEngine {
    public static class SystemInfo {
        public static bool supportsImageEffects { get { return true; } }
    }
}
