using FMODUnity;
using strange.extensions.mediation.impl;
using UnityEngine;

/// <summary>
/// A mob's body as its prefab holds it: its health, the meshes its actions turn, its pre-fire effect
/// and its sound events.
/// </summary>
public class AIChassis_View : View {
    /// <summary>The most health the mob holds; it starts with this.</summary>
    public float maxHealth = 100f;
    public Transform hullMesh;
    public Transform weaponMesh;
    public Transform specialMesh;
    public GameObject preFireFX;

    [EventRef] public string alertSound;
    [EventRef] public string fireSound;
    [EventRef] public string specialSound;
    [EventRef] public string splodeSound;
    [EventRef] public string reactorDeathSound;
}
