using strange.extensions.signal.impl;

/// <summary>
/// The player entering the level's exit portal.
/// </summary>
public class EnterPortalSignal : Signal<IPlayer_Mediator> { }
