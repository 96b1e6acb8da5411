using strange.extensions.signal.impl;

/// <summary>
/// The perk's ID and the player who takes it.
/// </summary>
public class AddPerkSignal : Signal<string, IPlayer_Mediator> { }
