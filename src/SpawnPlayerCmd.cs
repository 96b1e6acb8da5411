using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// Makes a player's ship at the spawn point, under the context's parent, and registers it as that
/// player's chassis. The ship is the one the spawn data names, else the one chosen for the player
/// and stored with the level manager. A player with neither is not spawned. Where both the spawner
/// and the stored data take the save (a continued run, or a level after a won one), the saved ship
/// is spawned and populated as it was saved.
/// </summary>
public class SpawnPlayerCmd : Command {
    [Inject]
    public Transform spawnPoint { get; set; }
    [Inject]
    public PlayerID playerID { get; set; }
    [Inject]
    public PlayerSpawnData spawnData { get; set; }
    [Inject]
    public IPlayerManager playerMgr { get; set; }
    [Inject]
    public ILevelMgr levelMgr { get; set; }
    [Inject(GApp.tCONTEXT_PARENT)]
    public ISetting<Transform> contextParent { get; set; }
    [Inject]
    public RegisterChassisSignal registerChassis { get; set; }
    [Inject]
    public IPlayerDataService playerData { get; set; }
    [Inject]
    public PopulateChassisSignal populateChassis { get; set; }

    public override void Execute() {
        PlayerSpawnData stored = levelMgr.GetPlayerSpawnData(playerID);
        PlayerSpawnData saved = spawnData.mode == SaveMode.SAVE && stored != null && stored.mode == SaveMode.SAVE ? playerData.GetPlayer() : null;
        string ship = spawnData.name ?? saved?.name ?? stored?.name;
        if (ship == null) { return; }
        GameObject player = playerMgr.Spawn(ship, spawnPoint.position, spawnPoint.rotation, contextParent.val);
        Player_Mediator mediator = player.GetComponent<Player_Mediator>();
        mediator.playerID = playerID;
        registerChassis.Dispatch(mediator);
        if (saved != null) {
            populateChassis.Dispatch(mediator, saved.modules, saved.perks);
        }
    }
}
