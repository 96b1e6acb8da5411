using UnityEngine;

/// <summary>
/// What every damageable shows: the transform that takes the hit.
/// </summary>
public interface IDamageableBase {
    Transform transform { get; }
}
