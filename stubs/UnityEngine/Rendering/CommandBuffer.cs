// Stand-in for UnityEngine.Rendering.CommandBuffer (engine host, not served by any registry): the
// game only names it.
namespace UnityEngine.Rendering {
    public class CommandBuffer { }
}
