/// <summary>
/// Game preferences as read-write properties: tutorial, campaign difficulty, last news seen, shake
/// levels and several VR and head-tracking options.
/// </summary>
public interface IGamePrefsMgr {
    bool tutorial { get; set; }
    int campaignDifficulty { get; set; }
    string lastUpdateNews { get; set; }
    ScreenShakeSetting shake { get; set; }
    ScreenShakeSetting vrCamRoll { get; set; }
    ReticleMode vrReticleMode { get; set; }
    TunnellingMode vrTunnellingMode { get; set; }
    bool vrTipsOnStartup { get; set; }
    bool useTrackIr { get; set; }
}
