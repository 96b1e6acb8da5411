// Stand-in for UnityEngine.Resolution (engine host, not served by any registry): a screen size.
namespace UnityEngine {
    public struct Resolution {
        public int width { get; set; }
        public int height { get; set; }
    }
}
