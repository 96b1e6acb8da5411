using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// Entering the exit portal wins the level: the player's ship leaves the level.
/// </summary>
public class EnterPortalCmd : Command {
    [Inject]
    public IPlayer_Mediator player { get; set; }
    [Inject]
    public WinLevelSignal winLevel { get; set; }

    public override void Execute() {
        Object.Destroy(((IChassis_Mediator)player).transform.gameObject);
        winLevel.Dispatch();
    }
}
