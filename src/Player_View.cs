using strange.extensions.mediation.impl;

public class Player_View : View {
    /// <summary>The most health the ship holds; it starts with this.</summary>
    public float maxHealth = 100f;
    /// <summary>The most of each ammo type the ship holds.</summary>
    public float maxAmmo = 100f;
}
