using strange.extensions.signal.impl;

/// <summary>
/// The player and the room it teleports to.
/// </summary>
public class TeleportSignal : Signal<IPlayer_Mediator, Room> { }
