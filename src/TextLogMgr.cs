/// <summary>
/// The text logs.
/// </summary>
public class TextLogMgr : ManagerBase, ITextLogMgr {
    protected override string SUB_PATH { get { return "TextLogs"; } }
    protected override string ACTORS_PATH { get { return string.Empty; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.TEXT; } }

    [Inject]
    public IUnlockMgr unlockMgr { get; set; }

    /// <summary>
    /// True when the player has unlocked every log of the table.
    /// </summary>
    public bool allLogsFound {
        get {
            foreach (PrefabMeta log in prefabs.Values) {
                if (!unlockMgr.IsUnlocked(_unlockCategory, log.guid)) return false;
            }
            return true;
        }
    }
}
