public interface ITime {
    /// <summary>Seconds per physics step.</summary>
    float fixedDeltaTime { get; }
    /// <summary>Seconds since the last frame.</summary>
    float deltaTime { get; }
    /// <summary>Seconds since the last frame, unscaled by the time scale.</summary>
    float uDeltaTime { get; }
    /// <summary>Stops (true) or restarts (false) the game's scaled time.</summary>
    void Pause(bool pause);
}
