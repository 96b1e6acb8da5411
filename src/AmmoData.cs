using System.Collections.Generic;

/// <summary>
/// The ammo a weapon's shot costs, by ammo type.
/// </summary>
public class AmmoData {
    public Dictionary<AmmoType, float> ammoSpec = new Dictionary<AmmoType, float>();
}
