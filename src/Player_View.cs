using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

public class Player_View : View {
    /// <summary>The most health the ship holds; it starts with this.</summary>
    public float maxHealth = 100f;
    /// <summary>The most of each ammo type the ship holds.</summary>
    public float maxAmmo = 100f;
    /// <summary>Health regenerates this long (s) after the last hit, up to this fraction of the most, this much a second.</summary>
    public float healthRegenDelay = 3f, healthRegenLimitFrac = 0.3f, healthRegenRate = 5f;
    /// <summary>The ammo types that regenerate, each as its entry says; a perk may raise a limit of 0.</summary>
    public List<AmmoRegen> ammoRegen = new List<AmmoRegen>();

    /// <summary>An ammo type's regen: this long (s) after it was last spent, up to this fraction of the most, this much a second.</summary>
    [Serializable]
    public struct AmmoRegen {
        public AmmoType ammoType;
        public float delay, limitFrac, rate;
    }
}
