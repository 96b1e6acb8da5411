/// <summary>
/// An empty class that implements IWeaponPrimary_Model and adds no members of its own.
/// </summary>
public class WeaponPrimary_Model : IWeaponPrimary_Model {
}
