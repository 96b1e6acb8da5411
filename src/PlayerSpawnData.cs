/// <summary>
/// How a player's chassis is spawned: from the save or from its prefab.
/// </summary>
public class PlayerSpawnData {
    public SaveMode mode;
}
