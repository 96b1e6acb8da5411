using System.Collections.ObjectModel;
using System.Linq;

/// <summary>
/// The player ships (classes) that can be chosen. The saved player is its spawn data, kept by the
/// player data service.
/// </summary>
public class PlayerManager : ManagerBase, IPlayerManager {
    [Inject]
    public IPlayerDataService _service { get; set; }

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
            PlayerSpawnData saved = _service.GetPlayer();
            return saved != null ? saved.level : -1;
        }
    }

    protected override string SUB_PATH { get { return "Players"; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.CLASS; } }
}
