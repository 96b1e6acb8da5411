/// <summary>
/// Persisted preference record with defaults of normal screen shake, tutorial and VR tips on,
/// TrackIR off and campaign difficulty 1; language is a read-only property returning EN.
/// </summary>
public class GamePrefs {
    public ScreenShakeSetting shake = ScreenShakeSetting.NORMAL;
    public bool tutorial = true;
    public int campaignDifficulty = 1;
    public string lastUpdateNews;
    public bool vrTipsOnStartup = true;
    public bool useTrackIr = false;
    public ScreenShakeSetting camRoll;
    public ReticleMode reticleMode;
    public TunnellingMode tunnellingMode;

    public Language language {
        get {
            return Language.EN;
        }
    }
}
