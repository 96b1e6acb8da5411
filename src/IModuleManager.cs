public interface IModuleManager : IUnlockablesMgr, IDropSpawner {
}
