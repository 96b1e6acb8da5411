/// <summary>
/// Game audio on or off; off while a level generates.
/// </summary>
public class SoundMgr : ISoundMgr {
    public bool audioEnabled { get; set; } = true;
}
