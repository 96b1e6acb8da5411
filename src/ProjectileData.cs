using System.Collections.Generic;

/// <summary>
/// What a weapon hands each projectile it fires: damage and stun per shot, its fire rate, the ammo
/// each shot costs, whether it fires discrete shots (else damage is scaled by dT) and the splash
/// multiplier (0 for no splash), and how far a charged shot was charged (0 to 1).
/// </summary>
public class ProjectileData {
    public float damage;
    public float stunChance;
    public float stunTimeMin;
    public float stunTimeMax;
    public float fireRate;
    public Dictionary<AmmoType, float> ammoCosts;
    public bool isDiscrete;
    public float splash;
    public float chargeFactor;
}
