using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// Entering the exit portal wins the level: the run is saved and the player's ship leaves the
/// level, to be spawned from the save in the next.
/// </summary>
public class EnterPortalCmd : Command {
    [Inject]
    public IPlayer_Mediator player { get; set; }
    [Inject]
    public SavePlayerSignal savePlayer { get; set; }
    [Inject]
    public WinLevelSignal winLevel { get; set; }

    public override void Execute() {
        savePlayer.Dispatch(player);
        Object.Destroy(((IChassis_Mediator)player).transform.gameObject);
        winLevel.Dispatch();
    }
}
