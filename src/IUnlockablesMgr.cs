public interface IUnlockablesMgr {
}
