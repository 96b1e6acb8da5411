/*
 * Signal that carries a player mediator and the DamageEvent that killed it.
 */
using strange.extensions.signal.impl;

public class KillPlayerSignal : Signal<IPlayer_Mediator, DamageEvent> { }
