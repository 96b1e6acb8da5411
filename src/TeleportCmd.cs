using System.Linq;
using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// A player used a teleporter: its map opens and, once zoomed out, asks to teleport (the map's
/// teleport prompt), while the player flies the map to the room of its choice. Confirming flies the
/// map to the teleport target of the room nearest the map's focus and puts the ship there; cancelling
/// closes the map.
/// </summary>
public class TeleportCmd : Command {
    [Inject]
    public IPlayer_Mediator player { get; set; }

    public override void Execute() {
        Transform ship = ((IChassis_Mediator)player).transform;
        CameraController rig = ship.GetComponentInChildren<CameraController>();
        rig.GetComponentInChildren<MapCam>(true).SetZoomCallback(map => map.EnableTeleportInput(() => {
            Room room = Object.FindObjectsOfType<Room>().Where(r => r.isRoom).OrderBy(r => Vector3.Distance(r.center, map.transform.position)).First();
            room.SetTeleportTarget();
            map.DisableMovement();
            map.MoveTo(room.GetTeleportTarget(), moved => {
                ship.position = room.GetTeleportTarget();
                rig.ToggleMap(false);
            });
        }, () => rig.ToggleMap(false)));
        rig.ToggleMap(true);
    }
}
