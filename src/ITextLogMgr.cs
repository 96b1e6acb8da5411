using UnityEngine;

public interface ITextLogMgr : IUnlockablesMgr {
    bool allLogsFound { get; }
    /// <summary>The text of the i-th log of the table.</summary>
    TextAsset GetLog(int i);
}
