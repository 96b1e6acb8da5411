/*
 * Makes the camera image look pixelated. Each frame, the full image is copied into source, shrunk
 * into scaled at a height of height pixels with the camera's aspect, and stretched back to the
 * screen. scaled uses point filtering so its pixels show as blocks, while source uses
 * _downsampleMode. NewRT rebuilds both textures when the aspect, height, filter mode or
 * anti-aliasing setting changes.
 */
using UnityEngine;

public class PixelImageEffect : MonoBehaviour
{
    private enum RenderTextureAA
    {
        x1,
        x2,
        x4,
        x8
    }

    public int height
    {
        get
        {
            return _height;
        }
        // Setting the height rebuilds the textures at once.
        set {
            _height = value;

            NewRT();
        }
    }


    [SerializeField]
    int _height = 320;
    [SerializeField]
    RenderTextureAA _AA;
    /// <summary>
    /// The anti-aliasing value used in the last rebuild, compared in FixedUpdate.
    /// </summary>
    RenderTextureAA _currentAA;

    int _oldHeight;

    [SerializeField]
    FilterMode _downsampleMode = FilterMode.Bilinear;
    FilterMode _oldFilterMode;

    RenderTexture scaled;
    RenderTexture source;

    float aspect;
    Camera cam;

	void Awake()
	{
		cam = GetComponent<Camera>();
        _oldHeight = _height;
        NewRT();
	}
    

	void OnRenderImage (RenderTexture src, RenderTexture dest)
    {

        // Compares against the values saved at the end of the previous frame and at the last
        // rebuild.
        if (cam.aspect != aspect || _oldHeight != _height || _downsampleMode != _oldFilterMode)
        {
            NewRT();
        }

        Graphics.Blit(src, source);

        Graphics.Blit(source, scaled);
        Graphics.Blit(scaled, dest);
        _oldHeight = _height;
        _oldFilterMode = _downsampleMode;
    }

    void NewRT ()
    {
        // The textures that these replace are freed.
        if (scaled != null)
        {
            Destroy(scaled);
            Destroy(source);
        }
        aspect = cam.aspect;
        // The width follows the aspect: a height of 320 at 16/9 gives 568.9, truncated to 568.
        scaled = new RenderTexture((int)(height * aspect), height, 24, RenderTextureFormat.Default);

        source = new RenderTexture(cam.pixelWidth, cam.pixelHeight, 24, RenderTextureFormat.Default);

        // Turns the setting into a sample count for scaled only.
        switch (_AA)
        {
            case RenderTextureAA.x1:
                scaled.antiAliasing = 1;
                break;
            case RenderTextureAA.x2:
                scaled.antiAliasing = 2;
                break;
            case RenderTextureAA.x4:
                scaled.antiAliasing = 4;
                break;
            case RenderTextureAA.x8:
                scaled.antiAliasing = 8;
                break;
        }
        _currentAA = _AA;
        scaled.filterMode = FilterMode.Point;
        source.filterMode = _downsampleMode;
    }

    /// <summary>
    /// Changes to anti-aliasing are picked up here, not in OnRenderImage.
    /// </summary>
    void FixedUpdate()
    {
        if (_currentAA != _AA)
        {
            _currentAA = _AA;
            NewRT();
        }
    }
}
