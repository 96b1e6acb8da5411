// Stand-in for UnityEngine.Gizmos (engine host, not served by any registry): the colour is kept;
// nothing is drawn.
namespace UnityEngine {
    public static class Gizmos {
        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
