using UnityEngine;

/// <summary>
/// The game's time service read from the engine's clock.
/// </summary>
public class UnityTime : ITime {
    public float fixedDeltaTime { get { return Time.fixedDeltaTime; } }
    public float deltaTime { get { return Time.deltaTime; } }
    public float uDeltaTime { get { return Time.unscaledDeltaTime; } }
    public void Pause(bool pause) { Time.timeScale = pause ? 0f : 1f; }
}
