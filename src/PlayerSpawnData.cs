/// <summary>
/// How a player's chassis is spawned: from the save or from its prefab.
/// </summary>
public class PlayerSpawnData {
    public SaveMode mode;
    /// <summary>The player ship (class) to spawn.</summary>
    public string name;
    /// <summary>The campaign level to load: 0 for a new campaign, the saved level to continue.</summary>
    public int level;
}
