/*
 * Spawns a perk's object by ID and applies a perk to a player.
 */
using UnityEngine;

public interface IPerkMgr {
    GameObject Spawn(string perkID);
    void OnApplyPerk(string perkID, IPlayer_Mediator player);
}
