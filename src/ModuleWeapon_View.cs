using UnityEngine;

/// <summary>
/// Base of the weapon module views: the ammo a shot costs, of which type, and its cost factor; the
/// projectile it fires, how many a second, the damage each does and its splash multiplier (0 for
/// none).
/// </summary>
public abstract class ModuleWeapon_View : Module_View {
    [SerializeField] AmmoType _ammoType = AmmoType.BULLET;
    [SerializeField] float _ammoCost = 1f;
    [SerializeField] float _ammoCostFactor = 1f;
    [SerializeField] Projectile_View _projectile;
    [SerializeField] float _fireRate = 5f;
    [SerializeField] float _damage = 10f;
    [SerializeField] float _splash;

    public AmmoType ammoType { get { return _ammoType; } }
    public float ammoCost { get { return _ammoCost; } }
    public float ammoCostFactor { get { return _ammoCostFactor; } }
    public Projectile_View projectile { get { return _projectile; } }
    public float fireRate { get { return _fireRate; } }
    public float damage { get { return _damage; } }
    public float splash { get { return _splash; } }
}
