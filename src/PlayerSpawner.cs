/*
 * When Spawner.StartSpawn reaches it, dispatches spawnPlayer with this transform, playerID and new
 * spawn data carrying the chosen save mode.
 */
using UnityEngine;

public class PlayerSpawner : Spawner
{
    public PlayerID playerID;

    [Inject]
    public SpawnPlayerSignal spawnPlayer { get; set; }

    public SaveMode mode = SaveMode.SAVE;

    protected override void OnStart()
    {
        PlayerSpawnData spawnData = new PlayerSpawnData();
        spawnData.mode = mode;

        spawnPlayer.Dispatch(this.transform, playerID, spawnData);
    }
}
