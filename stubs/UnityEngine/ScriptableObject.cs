// Stand-in for UnityEngine.ScriptableObject (engine host, not served by any registry).
namespace UnityEngine {
    public class ScriptableObject : Object {
    }
}
