/// <summary>
/// What UpdateAmmoSignal carries to views: a change in a module's ammo count.
/// </summary>
public class AmmoEvent {
}
