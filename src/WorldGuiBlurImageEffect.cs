/*
 * Post-effect for the world GUI camera that passes the sharp image, a blurred copy and a mask
 * texture to a compositing material. Awake creates a companion mask camera and keeps each texture
 * it announces. OnPreRender keeps two working textures matched to the screen, and OnRenderImage
 * blurs by shrinking the image and then composites through the material.
 */
using UnityEngine;

public class WorldGuiBlurImageEffect : MonoBehaviour {
    RenderTexture _blurMask = null;
    RenderTexture _source = null;
    Material _mat = null;
    Material mat {
        get {
            if (_mat == null) 
                _mat = new Material (Shader.Find ("Custom/MaskedComposite"));
            return _mat;
        }
    }

    private int _downsampleFactor = 16;
    private RenderTexture[] _downsamples;
    private int _lastScreenHeight;
    private int _lastScreenWidth;

    void Awake () {
        Camera guiCam = GetComponent<Camera>(); //get world GUI camera
        GameObject maskObject = new GameObject();
        GuiBlurMaskCamera maskCam = maskObject.AddComponent<GuiBlurMaskCamera>();

        // Subscribing before Setup means a texture announced during Setup is not missed.
        maskCam.newRenderTexture += OnNewRenderTexture;
        maskCam.Setup(guiCam);
    }

    void OnNewRenderTexture (RenderTexture rt) {
        _blurMask = rt;
    }

    void OnPreRender () {
        // Rebuilding on a size change keeps the working textures the same size as the screen, and
        // the first frame builds them.
        if (_downsamples == null || _lastScreenHeight != Screen.height || _lastScreenWidth != Screen.width ) {
            ResetRT();
        }
    }

    void OnRenderImage (RenderTexture src, RenderTexture dest) {
        Graphics.Blit (src, _downsamples[0]);
        // Copying to a texture 16 times smaller and reading it back with bilinear filtering gives
        // the blur; for example, 1920x1080 becomes 120x67.
        Graphics.Blit (_downsamples [0], _downsamples [1]);

        mat.SetTexture ("_Base", src);
        mat.SetTexture ("_Top", _downsamples[1]);
        mat.SetTexture ("_Mask", _blurMask);

        Graphics.Blit (src, dest, mat);
    }

    void ResetRT () {
        _lastScreenHeight = Screen.height;
        _lastScreenWidth = Screen.width;

        if (_downsamples != null) {
            foreach(RenderTexture rt in _downsamples) {
                // Old textures are destroyed before they are replaced, so resizes do not leave
                // them behind.
                Destroy(rt);
            }
        }

        _downsamples = new RenderTexture[2];
        _downsamples [0] = new RenderTexture (Screen.width, Screen.height, 24);
        _downsamples[0].filterMode = FilterMode.Bilinear;
        _downsamples [0].Create ();
        _downsamples [1] = new RenderTexture (Screen.width / _downsampleFactor, Screen.height / _downsampleFactor, 24);
        // Bilinear filtering on the small texture, so the upscale sample smooths it into the blur.
        _downsamples[1].filterMode = FilterMode.Bilinear;
        _downsamples [1].Create ();
    }

    void OnDestroy () {
        if (_downsamples != null) {
            foreach(RenderTexture rt in _downsamples) {
                Destroy(rt);
            }
        }
        // The material is created in code, so it is destroyed here along with the textures.
        if (_mat != null) {
            Destroy(_mat);
        }
    }
}
