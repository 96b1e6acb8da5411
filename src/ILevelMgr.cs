using System.Collections.Generic;

/// <summary>
/// The mode's level order and difficulty, and the scene that is loaded now.
/// </summary>
public interface ILevelMgr {
    int currentLevel { get; }
    string GetLevel(int l);
    string firstLevel { get; }
    string nextLevel { get; }
    /// <summary>The next level's slot; -1 after the last.</summary>
    int nextLevelNum { get; }
    string loseLevel { get; }
    bool endLevel { get; }
    int difficulty { get; }
    int missions { get; }
    int maxDifficulty { get; }
    PlayerSpawnData GetPlayerSpawnData(PlayerID pid = PlayerID.ONE);
    void SetPlayerSpawnData(Dictionary<PlayerID, PlayerSpawnData> playerData);
    /// <summary>The player's stored spawn data takes the save from now on.</summary>
    void SetPlayerSaved(PlayerID pid = PlayerID.ONE);
    void Clear();
}
