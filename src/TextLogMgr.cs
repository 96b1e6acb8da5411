/// <summary>
/// The text logs.
/// </summary>
public class TextLogMgr : ManagerBase, ITextLogMgr {
    protected override string SUB_PATH { get { return "TextLogs"; } }
    protected override string ACTORS_PATH { get { return string.Empty; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.TEXT; } }
}
