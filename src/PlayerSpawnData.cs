using System.Collections.Generic;

/// <summary>
/// How a player's chassis is spawned: from the save or from its prefab. The save (save/player.json)
/// is the spawn data of the run's player, its ship's modules and perks with it.
/// </summary>
public class PlayerSpawnData {
    public SaveMode mode;
    /// <summary>The player ship (class) to spawn.</summary>
    public string name;
    /// <summary>The campaign level to load: 0 for a new campaign, the saved level to continue.</summary>
    public int level;
    /// <summary>A saved ship's modules, by module type (its name) and their order in its inventory.</summary>
    public Dictionary<string, Dictionary<int, SavedModule>> modules;
    /// <summary>A saved ship's perks, by ID.</summary>
    public List<string> perks;
}
