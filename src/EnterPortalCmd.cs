using strange.extensions.command.impl;

/// <summary>
/// Entering the exit portal wins the level.
/// </summary>
public class EnterPortalCmd : Command {
    [Inject]
    public WinLevelSignal winLevel { get; set; }

    public override void Execute() {
        winLevel.Dispatch();
    }
}
