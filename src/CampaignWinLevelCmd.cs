using strange.extensions.command.impl;

/// <summary>
/// After the last mission the game ends; otherwise the next level follows.
/// </summary>
public class CampaignWinLevelCmd : Command {
    [Inject]
    public ILevelMgr levelMgr { get; set; }
    [Inject]
    public GameEndingSignal gameEnding { get; set; }
    [Inject]
    public NextLevelSignal nextLevel { get; set; }

    public override void Execute() {
        if (levelMgr.endLevel) {
            gameEnding.Dispatch();
        } else {
            nextLevel.Dispatch();
        }
    }
}
