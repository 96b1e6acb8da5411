public interface IChassisManager : IUnlockablesMgr {
}
