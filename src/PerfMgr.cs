/*
 * Front end for graphics settings. PerfData is fetched lazily from the injected service, and each
 * setter stores the value, applies it through an injected setting writer or directly to Unity's
 * QualitySettings or Screen, and saves the whole record. Antialiasing modes pass through the VR
 * manager, and GUI MSAA is forced to X1 while aaSupported is false. Init applies every stored
 * value through ApplyAll. Resolution changes go through SetRes, which checks the stored size
 * against the display's list and dispatches onChangeRes.
 */
using Behave.Runtime;
using strange.extensions.signal.impl;
using UnityEngine;

public class PerfMgr : IPerfMgr {

	[Inject]
	public IPerfDataService _service { get; set; }
	private PerfData _data;
    private PerfData data {
        get {
            if(_data == null) _data = _service.GetPerfSettings();
            return _data;
        }
    }

    [Inject]
    public IVRManager _vrMgr { get; set; }

    private const VolumetricMode CONSOLE_VOLUMETRICS = VolumetricMode.DYNAMIC;
    [Inject(SPerf.eVOLUMETRIC)]
    public ISettingWriter<VolumetricMode> _volumetric { get; set; }

    [Inject(SPerf.bLOW_QUALITY_VOLUMETRICS)]
    public ISettingWriter<bool> _lowQualityVolumetric { get; set; }

    private const AntialiasingMode CONSOLE_AA = AntialiasingMode.FXAA;
    [Inject(SPerf.eANTIALIASING)]
    public ISettingWriter<AntialiasingMode> _aa { get; set; }

    private const MSAAMode CONSOLE_MSAA = MSAAMode.X2;
    [Inject]
    public ISettingWriter<MSAAMode> _msaa { get; set; }

    private const float CONSOLE_DRAWDISTANCE = 200f;
    [Inject(SPerf.fDRAW_DISTANCE)]
    public ISettingWriter<float> _drawDistance { get; set; }

    private const LightMode CONSOLE_LIGHTMODE = LightMode.LOW;
    [Inject(SPerf.bBLOOM)]
    public ISettingWriter<bool> _bloom { get; set; }

    [Inject(SPerf.bVERTEX_LIT)]
    public ISettingWriter<bool> _vertexLit { get; set; }

    [Inject(SPerf.fFOV)]
    public ISettingWriter<float> _fov { get; set; }

    [Inject(SPerf.eLIGHTMODE)]
    public ISettingWriter<LightMode> _lightMode { get; set; }

    public bool aaSupported {
        get {
            // Supported only when the active quality level is not named "noaa" and the VR manager
            // allows AA; the first check just logs when the name matches.
            if(QualitySettings.names[QualitySettings.GetQualityLevel()] == "noaa")
                Debug.Log("NOAA");
            return QualitySettings.names[QualitySettings.GetQualityLevel()] != "noaa" && _vrMgr.aaSupported;
        }
    }

    /// <summary>
    /// Listeners receive the applied resolution and fullscreen flag each time SetRes runs.
    /// </summary>
    private Signal<Resolution, bool> _onChangeRes = new Signal<Resolution, bool>();
    public Signal<Resolution, bool> onChangeRes {
        get { return _onChangeRes; }
    }

    public VolumetricMode volumetricLights {
        get { return data.volumetrics; }
        set {
            data.volumetrics = value;
            _volumetric.val = data.volumetrics;
            _service.SetPerfSettings(data);
        }
    }

    public AntialiasingMode antialiasing {
        // The getter filters too, so callers see the VR manager's allowed mode even when the
        // stored value differs; the stored value changes only on the next set.
        get { return _vrMgr.EnforceAllowedPostAA(data.antialiasing); }
        set {
            data.antialiasing = _vrMgr.EnforceAllowedPostAA(value);
            _aa.val = data.antialiasing;
            _service.SetPerfSettings(data);
        }
    }

    public MSAAMode guiAntialiasing {
        get { return aaSupported ? data.guiAntialiasing : MSAAMode.X1; }
        set {
            // While AA is unsupported, X1 is applied but neither stored nor saved, so the stored
            // choice is kept for a later set once AA is supported.
            if(!aaSupported) {
                QualitySettings.antiAliasing = (int)MSAAMode.X1;
                _msaa.val = MSAAMode.X1;
            }
            else {
                data.guiAntialiasing = value;
                QualitySettings.antiAliasing = (int)value;
                _msaa.val = value;
                _service.SetPerfSettings(data);
            }
        }
    }


    public Resolution resolution {
        get { return data.resolution; }
        set {
            data.resolution = value;
            // SetRes may assign resolution again, which re-enters this setter once; see SetRes.
            SetRes();
            _service.SetPerfSettings(data);
        }
    }

    /// <summary>
    /// Don't use this; it is an API only and won't update what resolution the game is in.
    /// </summary>
    public Resolution[] resolutions {
        get {
            return Screen.resolutions;
        }
    }


    public bool fullscreen {
        get { return data.fullscreen; }
        set {
            data.fullscreen = value;
            // SetRes runs only when the flag differs from the current screen mode; otherwise the
            // flag is just stored and saved.
            if(Screen.fullScreen != data.fullscreen) SetRes();
            _service.SetPerfSettings(data);
        }
    }

    public bool vsync {
        get { return data.vsync; }
        set {
            data.vsync = value;
            // One vertical blank per frame when on, none when off.
            QualitySettings.vSyncCount = data.vsync ? 1 : 0;
            _service.SetPerfSettings(data);
        }
    }

    

    

    

    public int lights {
        get { return data.lights; }
        set {
            data.lights = value;
            // Applied directly as Unity's per-pixel light limit, with no setting writer.
            QualitySettings.pixelLightCount = value;
            _service.SetPerfSettings(data);
        }
    }

    public LightMode lightMode {
        get { return data.lightMode; }
        set {
            data.lightMode = value;
            _lightMode.val = data.lightMode;
            _service.SetPerfSettings(data);
        }
    }

    public float drawDistance {
        get { return data.drawDistance; }
        set {
            data.drawDistance = value;
            _drawDistance.val = value;
            _service.SetPerfSettings(data);
        }
    }

    public bool bloom {
        get { return data.bloom; }
        set {
            data.bloom = value;
            _bloom.val = value;
            _service.SetPerfSettings(data);
        }
    }

    public bool vertexLit {
        get { return data.vertexLit; }
        set {
            data.vertexLit = value;
            _vertexLit.val = value;
            _service.SetPerfSettings(data);
        }
    }

    public float fov {
        get { return data.fov; }
        set {
            data.fov = value;
            _fov.val = value;
            _service.SetPerfSettings(data);
        }
    }

    [PostConstruct]
    public void Init() {
        ApplyAll();
    }

    /// <summary>
    /// Fullscreen is applied before resolution so SetRes uses the stored mode.
    /// </summary>
    public void ApplyAll() {
        // Each assignment saves the whole record, so applying everything writes the settings once
        // per property.
        volumetricLights = data.volumetrics;
        antialiasing = data.antialiasing;
        fullscreen = data.fullscreen;
        resolution = data.resolution;
        vsync = data.vsync;
        guiAntialiasing = data.guiAntialiasing;
        lights = data.lights;
        drawDistance = data.drawDistance;
        fov = data.fov;
        lightMode = data.lightMode;
        bloom = data.bloom;
        vertexLit = data.vertexLit;
    }

    /// <summary>
    /// Matches width and height only and ignores refresh rate. On a match, the stored size is
    /// applied with the stored fullscreen flag.
    /// </summary>
    private void SetRes() {
        bool contains = false;
        foreach(var res in resolutions) {
            if(res.width == data.resolution.width && res.height == data.resolution.height) {
                contains = true;
                break;
            }
        }
        if(!contains) {
            // Assigning through the setter calls SetRes again. That inner call finds the fallback
            // entry, applies it and dispatches, so onChangeRes fires twice, both times with the
            // fallback resolution.
            resolution = resolutions[resolutions.Length - 1];
        }
        else {
            Screen.SetResolution(data.resolution.width, data.resolution.height, data.fullscreen);
        }
        onChangeRes.Dispatch(data.resolution, data.fullscreen);
    }
}
