using FMODUnity;
using strange.extensions.mediation.impl;
using UnityEngine;

/// <summary>
/// A mob's body as its prefab holds it: the meshes its actions turn, its pre-fire effect and its
/// sound events.
/// </summary>
public class AIChassis_View : View {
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
