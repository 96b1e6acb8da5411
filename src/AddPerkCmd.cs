using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// Spawns the perk onto the player's chassis, applies it there and counts the copy.
/// </summary>
public class AddPerkCmd : Command {
    [Inject]
    public string perkID { get; set; }
    [Inject]
    public IPlayer_Mediator player { get; set; }
    [Inject]
    public IPerkMgr perkMgr { get; set; }

    public override void Execute() {
        // The player's mediator is its chassis too (as Room casts it).
        IChassis_Mediator chassis = (IChassis_Mediator)player;
        GameObject go = perkMgr.Spawn(perkID);
        go.transform.SetParent(chassis.transform);
        go.GetComponent<Perk>().Apply(chassis);
        perkMgr.OnApplyPerk(perkID, player);
    }
}
