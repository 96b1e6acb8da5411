// Stand-in for UnityEngine.Camera and its enums (engine host, not served by any registry): keeps what
// is set on it; nothing is drawn. Each frame, after LateUpdate, the enabled cameras render in depth
// order: OnPreRender, then each image effect's OnRenderImage (opaque ones first), each passing its
// result on to the next, the last writing to targetTexture (null for the screen).
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0 }
    [System.Flags] public enum DepthTextureMode { None = 0, Depth = 1 }

    public class Camera : Behaviour {
        Shader _replacementShader;
        string _replacementTag;

        public float fieldOfView { get; set; } = 60f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public void SetReplacementShader(Shader shader, string replacementTag) {
            _replacementShader = shader;
            _replacementTag = replacementTag;
        }
        public void ResetReplacementShader() { SetReplacementShader(null, null); }

        /// <summary>Takes the other camera's settings and its transform's position and rotation.</summary>
        public void CopyFrom(Camera other) {
            fieldOfView = other.fieldOfView; farClipPlane = other.farClipPlane; depth = other.depth;
            clearFlags = other.clearFlags; backgroundColor = other.backgroundColor; renderingPath = other.renderingPath;
            depthTextureMode = other.depthTextureMode; targetTexture = other.targetTexture;
            SetReplacementShader(other._replacementShader, other._replacementTag);
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }

        internal static void RenderAll() {
            Graphics.blits.Clear();
            foreach (Camera cam in FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.depth)) cam.Render();
        }

        void Render() {
            EngineLoop.SendToObject(gameObject, "OnPreRender");
            if (!isActiveAndEnabled) return;
            var effects = gameObject.GetComponents<MonoBehaviour>()
                .Where(b => b.enabled && EngineLoop.Find(b.GetType(), "OnRenderImage", 2) != null)
                .OrderBy(b => EngineLoop.Find(b.GetType(), "OnRenderImage", 2).IsDefined(typeof(ImageEffectOpaque)) ? 0 : 1).ToList();
            var src = new RenderTexture(pixelWidth, pixelHeight, 24);
            for (int i = 0; i < effects.Count; i++) {
                RenderTexture dest = i == effects.Count - 1 ? targetTexture : new RenderTexture(pixelWidth, pixelHeight, 24);
                EngineLoop.Send(effects[i], "OnRenderImage", src, dest);
                src = dest;
            }
        }
    }
}
