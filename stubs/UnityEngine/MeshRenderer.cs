// Stand-in for UnityEngine.MeshRenderer (engine host, not served by any registry): a Renderer.
namespace UnityEngine {
    public class MeshRenderer : Renderer { }
}
