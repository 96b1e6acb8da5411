public interface ITextLogMgr : IUnlockablesMgr {
    bool allLogsFound { get; }
}
