/// <summary>
/// The codex data entries.
/// </summary>
public class CodexMgr : ManagerBase, ICodexMgr {
    protected override string SUB_PATH { get { return "Codex"; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.DATA; } }
}
