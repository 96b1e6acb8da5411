/*
 * Asks the level manager for its next level and dispatches that through LoadLevelSignal.
 */
using strange.extensions.command.impl;

public class CampaignNextLevelCmd : Command {
    [Inject]
    public ILevelMgr levelMgr { get; set; }
    [Inject]
    public LoadLevelSignal loadLevel { get; set; }

    public override void Execute() {
        loadLevel.Dispatch(levelMgr.nextLevel);
    }
}
