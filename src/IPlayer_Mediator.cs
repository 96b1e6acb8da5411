using strange.extensions.signal.impl;
using UnityEngine;

/// <summary>
/// The player's mediator, found on a collider's parent chain.
/// </summary>
public interface IPlayer_Mediator {
    /// <summary>
    /// Called once the level has been generated and populated.
    /// </summary>
    void PostGenerate();
    PlayerID playerID { get; }
    /// <summary>Sent when the player picks up a door key, with the key and where it was.</summary>
    Signal<DoorKey, Transform> onPickupKey { get; }
}
