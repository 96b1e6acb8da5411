using UnityEngine;

/// <summary>
/// Base of the weapon module views: the ammo a shot costs, of which type, and its cost factor.
/// </summary>
public abstract class ModuleWeapon_View : Module_View {
    [SerializeField] AmmoType _ammoType = AmmoType.BULLET;
    [SerializeField] float _ammoCost = 1f;
    [SerializeField] float _ammoCostFactor = 1f;

    public AmmoType ammoType { get { return _ammoType; } }
    public float ammoCost { get { return _ammoCost; } }
    public float ammoCostFactor { get { return _ammoCostFactor; } }
}
