using UnityEngine;

/// <summary>
/// Finds auto-aim targets.
/// </summary>
public interface IAutoAimer {
    /// <summary>
    /// Targets on aaLayers within range of origin and within angle degrees of direction, that can
    /// be seen from origin through colLayers and are not part of ignore; each is the object under
    /// its root (RootMinusOne). mode picks which are returned.
    /// </summary>
    Transform[] AutoAim(Vector3 origin, Vector3 direction, float range, float angle, Transform ignore, int colLayers, int aaLayers, AutoAimer.AutoAimMode mode = AutoAimer.AutoAimMode.NEAREST);
}
