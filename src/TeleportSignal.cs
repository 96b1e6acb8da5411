using strange.extensions.signal.impl;

/// <summary>
/// The player and the room of the teleporter it used.
/// </summary>
public class TeleportSignal : Signal<IPlayer_Mediator, Room> { }
