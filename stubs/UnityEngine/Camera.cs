// Stand-in for UnityEngine.Camera (engine host, not served by any registry): nothing is drawn, so
// nothing is kept yet.
namespace UnityEngine {
    public class Camera : Behaviour { }
}
