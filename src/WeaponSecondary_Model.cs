/// <summary>
/// An empty class that implements IWeaponSecondary_Model and declares no members itself.
/// </summary>
public class WeaponSecondary_Model : IWeaponSecondary_Model {
}
