using strange.extensions.command.impl;

/// <summary>
/// Entering the exit portal wins the level: the run is saved, and the next level spawns the
/// player's ship from the save.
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
        winLevel.Dispatch();
    }
}
