/* UpdateAmmoSignal
 * 
 * Sent by AmmoMgr to views so they can update their ammo counts
 **/
public class UpdateAmmoSignal : strange.extensions.signal.impl.Signal<AmmoEvent, PlayerID, IModule_Mediator> { }

/// <summary>
/// Carries health updates for the given player.
/// </summary>
public class UpdateHealthSignal : strange.extensions.signal.impl.Signal<FloatEvent, PlayerID> { }

/* DropAmmoSignal
 * 
 * Sent by Turrets when destroyed
 * */
public class DropAmmoSignal : strange.extensions.signal.impl.Signal<AmmoType, float> { }
