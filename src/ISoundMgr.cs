/// <summary>
/// Exposes one settable flag for whether audio is enabled.
/// </summary>
public interface ISoundMgr {
    bool audioEnabled { get; set; }
}
