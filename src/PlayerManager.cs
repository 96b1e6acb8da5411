using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player ships (classes) that can be chosen. The saved player is its spawn data, the JSON file
/// save/player.json under Application.persistentDataPath.
/// </summary>
public class PlayerManager : ManagerBase, IPlayerManager {
    private ReadOnlyCollection<ActorMeta> _actors;
    public ReadOnlyCollection<ActorMeta> actors {
        get {
            if(_actors == null)
                _actors = prefabs.Select(p => new ActorMeta { name = p.Key, guid = p.Value.guid }).ToList().AsReadOnly();
            return _actors;
        }
    }

    public int levelToLoad {
        get {
            string path = Path.Combine(Application.persistentDataPath, "save", "player.json");
            return File.Exists(path) ? JsonConvert.DeserializeObject<PlayerSpawnData>(File.ReadAllText(path)).level : -1;
        }
    }

    protected override string SUB_PATH { get { return "Players"; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.CLASS; } }
}
