// Stand-in for UnityEngine.Font (engine host, not served by any registry): an asset the game only passes around.
namespace UnityEngine {
    public class Font : Object { }
}
