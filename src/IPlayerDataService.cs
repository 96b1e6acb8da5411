/// <summary>
/// Where the run's player is saved between levels and runs.
/// </summary>
public interface IPlayerDataService {
    /// <summary>The saved player; null without a save.</summary>
    PlayerSpawnData GetPlayer();
    void SetPlayer(PlayerSpawnData data);
}
