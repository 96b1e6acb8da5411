public interface ITextLogMgr : IUnlockablesMgr {
}
