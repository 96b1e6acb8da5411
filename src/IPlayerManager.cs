public interface IPlayerManager : IChassisManager {
}
