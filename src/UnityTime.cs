using UnityEngine;

/// <summary>
/// The game's time service read from the engine's clock.
/// </summary>
public class UnityTime : ITime {
    public float fixedDeltaTime { get { return Time.fixedDeltaTime; } }
}
