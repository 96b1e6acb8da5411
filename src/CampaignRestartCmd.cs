using strange.extensions.command.impl;

/// <summary>
/// Starts the campaign again from its first level.
/// </summary>
public class CampaignRestartCmd : Command {
    [Inject]
    public ILevelMgr levelMgr { get; set; }
    [Inject]
    public LoadLevelSignal loadLevel { get; set; }

    public override void Execute() {
        loadLevel.Dispatch(levelMgr.firstLevel);
    }
}
