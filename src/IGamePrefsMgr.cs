public interface IGamePrefsMgr {
}
