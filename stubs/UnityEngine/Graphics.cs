// Stand-in for UnityEngine.Graphics (engine host, not served by any registry): nothing is drawn; the
// blits are recorded.
using System.Collections.Generic;

namespace UnityEngine {
    public static class Graphics {
        /// <summary>
        /// Part of the stand-in, not of the engine: the blits of the last frame rendered, in order
        /// (a null destination is the screen, a null material a plain copy).
        /// </summary>
        public static readonly List<(Texture source, RenderTexture dest, Material mat)> blits = new List<(Texture, RenderTexture, Material)>();

        public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null); }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { blits.Add((source, dest, mat)); }
    }
}
