using System.Collections.Generic;
using strange.extensions.command.impl;

/// <summary>
/// The campaign start from the main menu: the level manager takes the players' spawn data, then
/// player one's level loads, level 0 (the first of the playlist) for a new campaign and the saved
/// level to continue.
/// </summary>
public class CampaignStartCmd : Command {
    [Inject]
    public Dictionary<PlayerID, PlayerSpawnData> players { get; set; }
    [Inject]
    public ILevelMgr levelMgr { get; set; }
    [Inject]
    public LoadLevelSignal loadLevel { get; set; }

    public override void Execute() {
        levelMgr.SetPlayerSpawnData(players);
        loadLevel.Dispatch(levelMgr.GetLevel(players[PlayerID.ONE].level));
    }
}
