/// <summary>
/// Called back on a damager when it has damaged something.
/// </summary>
public delegate void DamageCallback(DamageEvent dmg);
