using System;
using UnityEngine;

/// <summary>
/// Layers of player and enemy projectiles (solid ones apart) and what each collides with, plus
/// the layers shots pass through and the ones that set off proximity fuses. Set on AppView.
/// </summary>
[Serializable]
public class ProjectileLayers {
    public string playerPrjLayer;
    public string playerPrjSolidLayer;
    public LayerMask playerPrjCol;
    public LayerMask playerPrjSolidCol;
    public LayerMask playerPrjDoubleSidedCol;
    public string enemyPrjLayer;
    public string enemyPrjSolidLayer;
    public LayerMask enemyPrjCol;
    public LayerMask enemyPrjSolidCol;
    public LayerMask enemyPrjDoubleSidedCol;
    public LayerMask penetratableLayers;
    public LayerMask detonationLayers;
}
