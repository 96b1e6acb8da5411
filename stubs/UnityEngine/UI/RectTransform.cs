// Stand-in for UnityEngine.RectTransform (engine host, not served by any registry): named only; the stand-in's objects carry plain Transforms.
namespace UnityEngine {
    public class RectTransform : Transform { }
}
