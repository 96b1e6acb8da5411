/*
 * Front end for game preferences. The GamePrefs record is fetched lazily from the injected data
 * service, and each setter stores the new value in it, pushes it to the matching injected setting
 * writer, and saves the whole record through the service. lastUpdateNews and campaignDifficulty
 * have no writer and are only saved, and the language setter does nothing. Init sends every stored
 * value back through its setter after injection, so the writers hold the saved values at startup,
 * with one save per property.
 */
using Behave.Runtime;
using UnityEngine;

public class GamePrefsMgr : IGamePrefsMgr {

	[Inject]
	public IGamePrefsDataService _service { get; set; }

    [Inject]
    public ILangMgr _lang { get; set; }

    [Inject(SGame.eSCREEN_SHAKE)]
    public ISettingWriter<ScreenShakeSetting> _screenShake { get; set; }
    [Inject(SGame.eVR_CAM_ROLL)]
    public ISettingWriter<ScreenShakeSetting> _vrCamRoll { get; set; }

    [Inject(SGame.eVR_TUNNELLING)]
    public ISettingWriter<TunnellingMode> _vrTunnelling { get; set; }
    /// <summary>
    /// Unlike the other writers, this one is injected without a name, so it binds to the unnamed
    /// ISettingWriter&lt;ReticleMode&gt;.
    /// </summary>
    [Inject]
    public ISettingWriter<ReticleMode> _vrReticleMode { get; set; }

    [Inject(SGame.bTUTORIAL)]
    public ISettingWriter<bool> _tutorial { get; set; }
    [Inject(SGame.bVR_TIPS)]
    public ISettingWriter<bool> _vrTips { get; set; }
    [Inject(SInput.bTRACKIR_ENABLED)]
    public ISettingWriter<bool> _trackIr { get; set; }

    [Inject]
    public ILevelMgr _levelMgr { get; set; }

    private GamePrefs _data;
    /// <summary>
    /// Fetched from the service once and then kept; a record the service later replaces is not read
    /// again here.
    /// </summary>
    private GamePrefs data {
        get {
            if(_data == null) {
                _data = _service.GetPrefs();
            }
            return _data;
        }
        set {
            _data = value;
        }
    }

    public ScreenShakeSetting shake {
        get { return data.shake; }
        set { 
            data.shake = value;
            _screenShake.val = value;
            // SetPrefs receives the whole record, so each single change saves every preference.
            _service.SetPrefs(data);
        }
    }

    public ScreenShakeSetting vrCamRoll {
        get { return data.camRoll; }
        set {
            data.camRoll = value;
            _vrCamRoll.val = value;
            _service.SetPrefs(data);
        }
    }

    public ReticleMode vrReticleMode {
        get { return data.reticleMode; }
        set {
            data.reticleMode = value;
            _vrReticleMode.val = value;
            _service.SetPrefs(data);
        }
    }

    public TunnellingMode vrTunnellingMode {
        get { return data.tunnellingMode; }
        set {
            data.tunnellingMode = value;
            _vrTunnelling.val = value;
            _service.SetPrefs(data);
        }
    }

    public Language language {
        get { return data.language; }
        set {}
    }

    public bool tutorial {
        get { return data.tutorial; }
        set {
            data.tutorial = value;
            _tutorial.val = value;
            _service.SetPrefs(data);
        }
    }

    public string lastUpdateNews {
        get { return data.lastUpdateNews; }
        set {
            data.lastUpdateNews = value;
            _service.SetPrefs(data);
        }
    }

    public bool vrTipsOnStartup {
        get { return data.vrTipsOnStartup; }
        set {
            _vrTips.val = value;
            data.vrTipsOnStartup = value;
            _service.SetPrefs(data);
        }
    }

    public bool useTrackIr {
        get { return data.useTrackIr; }
        set {
            _trackIr.val = value;
            data.useTrackIr = value;
            _service.SetPrefs(data);
        }
    }

    public int campaignDifficulty {
        get { return data.campaignDifficulty; }
        set {
            data.campaignDifficulty = value;
            _service.SetPrefs(data);
        }
    }


    /// <summary>
    /// Runs after injection, when _service and all the writers are set.
    /// </summary>
    [PostConstruct]
    public void Init() { 
        shake = data.shake;
        language = data.language;
        tutorial = data.tutorial;
        vrCamRoll = data.camRoll;
        vrReticleMode = data.reticleMode;
        vrTunnellingMode = data.tunnellingMode;
        vrTipsOnStartup = data.vrTipsOnStartup;
        useTrackIr = data.useTrackIr;
        campaignDifficulty = data.campaignDifficulty;
    }
}
