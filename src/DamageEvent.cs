using UnityEngine;
using System.Collections.Generic;
using strange.extensions.signal.impl;

/// <summary>
/// Plain data for one hit: who dealt it, who took it, the amount and health before and after, plus
/// the stun range.
/// </summary>
public class DamageEvent
{
    public IDamager damager;
    public IDamageable damaged;
    public PlayerID damagerPlayer;
    public PlayerID damagedPlayer;
    public string damagerName;
    public string damagedName;
    public string weaponName;
    public float damage;
    public float maxHealth;
    public float newHealth;
    public Dictionary<DamageType, float> damageTypes;
    public Vector3 position;
    public float stunChance;
    public float stunTimeMin;
    public float stunTimeMax;
}

/// <summary>
/// The second argument is nullable, so handlers must cope with a hit that has no shake.
/// </summary>
public class DamageSignal : Signal<DamageEvent, ShakeEvent?>
{
}
