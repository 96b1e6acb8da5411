using strange.extensions.command.impl;

/// <summary>
/// Loads the win scene, which follows the last playlist slot.
/// </summary>
public class GameEndingCmd : Command {
    [Inject]
    public ILevelMgr levelMgr { get; set; }
    [Inject]
    public LoadLevelSignal loadLevel { get; set; }

    public override void Execute() {
        loadLevel.Dispatch(levelMgr.GetLevel(levelMgr.missions + 1));
    }
}
