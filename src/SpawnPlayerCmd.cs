using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// Makes a player's ship at the spawn point, under the context's parent, and registers it as that
/// player's chassis. The ship is the one the spawn data names, else the one chosen for the player
/// and stored with the level manager. A player with neither is not spawned.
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

    public override void Execute() {
        string ship = spawnData.name ?? levelMgr.GetPlayerSpawnData(playerID)?.name;
        if (ship == null) { return; }
        GameObject player = playerMgr.Spawn(ship, spawnPoint.position, spawnPoint.rotation, contextParent.val);
        Player_Mediator mediator = player.GetComponent<Player_Mediator>();
        mediator.playerID = playerID;
        registerChassis.Dispatch(mediator);
    }
}
