using strange.extensions.command.impl;

/// <summary>
/// A player's death loses the run: the campaign's lose scene follows.
/// </summary>
public class CampaignPlayerDieCmd : Command {
    [Inject]
    public ILevelMgr levelMgr { get; set; }
    [Inject]
    public LoadLevelSignal loadLevel { get; set; }

    public override void Execute() {
        loadLevel.Dispatch(levelMgr.loseLevel);
    }
}
