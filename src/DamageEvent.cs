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

    /// <summary>
    /// A hit of the damager's damage times factor (a splash's share) on damaged at position, from
    /// health to newHealth (no less than 0) of maxHealth; its stun is the damager's.
    /// </summary>
    public static DamageEvent Of(IDamager damager, float factor, IDamageable damaged, PlayerID damagedPlayer, Vector3 position, float health, float maxHealth) {
        float damage = damager.damage * factor;
        return new DamageEvent { damager = damager, damaged = damaged, damagerPlayer = damager.playerID, damagedPlayer = damagedPlayer,
            damagedName = damaged.entityName, damage = damage, maxHealth = maxHealth, newHealth = Mathf.Max(0f, health - damage), position = position,
            stunChance = damager.stunChance, stunTimeMin = damager.stunTimeMin, stunTimeMax = damager.stunTimeMax };
    }
}

/// <summary>
/// The second argument is nullable, so handlers must cope with a hit that has no shake.
/// </summary>
public class DamageSignal : Signal<DamageEvent, ShakeEvent?>
{
}
