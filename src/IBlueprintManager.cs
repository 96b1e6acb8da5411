public interface IBlueprintManager : IUnlockablesMgr {
}
