/*
 * A strange signal that hands its listeners an IPlayer_Mediator.
 */
using strange.extensions.signal.impl;

public class SavePlayerSignal : Signal<IPlayer_Mediator> { }
