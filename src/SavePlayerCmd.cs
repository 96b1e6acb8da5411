using System.Linq;
using strange.extensions.command.impl;

/// <summary>
/// Saves the run for a player at a won level: the level reached (the next; -1 after the last, which
/// leaves nothing to continue) and its ship, by name, with the modules of its inventory and its
/// perks. The player's spawn data then takes the save, so the next level spawns the saved ship.
/// </summary>
public class SavePlayerCmd : Command {
    [Inject]
    public IPlayer_Mediator player { get; set; }
    [Inject]
    public ILevelMgr levelMgr { get; set; }
    [Inject]
    public IPlayerDataService playerData { get; set; }

    public override void Execute() {
        IChassis_Mediator chassis = (IChassis_Mediator)player;
        playerData.SetPlayer(new PlayerSpawnData {
            mode = SaveMode.SAVE,
            name = chassis.entityName.Replace("(Clone)", string.Empty),
            level = levelMgr.nextLevelNum,
            modules = ((IInventory)player).modules.ToDictionary(t => Tools.ToString(t.Key), t => t.Value.Select((m, i) => new { m, i })
                .ToDictionary(e => e.i, e => new SavedModule { name = e.m.transform.name.Replace("(Clone)", string.Empty), slot = e.m.currentSlot, factors = e.m.factorInfos })),
            perks = chassis.transform.GetComponentsInChildren<Perk>().Select(p => p.perkID).ToList()
        });
        levelMgr.SetPlayerSaved(player.playerID);
    }
}
