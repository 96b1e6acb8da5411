using System.Collections.Generic;
using strange.extensions.command.impl;

/// <summary>
/// A player starts in the campaign's level once it is made and populated: its input, paused while
/// the level was made, runs again, and the camera rigs its ship holds get the player.
/// </summary>
public class OnPlayerStartCmpCmd : Command {
    [Inject]
    public IPlayer_Mediator player { get; set; }
    [Inject(SInput.bPAUSE_PLAYER)]
    public ISettingWriter<Dictionary<PlayerID, bool>> pauseInput { get; set; }

    public override void Execute() {
        pauseInput.val[player.playerID] = false;
        foreach (CameraController rig in ((IChassis_Mediator)player).transform.GetComponentsInChildren<CameraController>(true)) {
            rig.SetupPlayer(player);
        }
    }
}
