// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture (engine host, not served by any
// registry): sizes and settings kept as set; no pixels.
namespace UnityEngine {
    public enum FilterMode { Point = 0, Bilinear = 1 }
    public enum RenderTextureFormat { Default = 7 }

    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture { }

    public class RenderTexture : Texture {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) {
            this.width = width; this.height = height;
        }

        public int antiAliasing { get; set; } = 1;
        /// <summary>Nothing is allocated.</summary>
        public bool Create() { return true; }
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }
}
