public interface ITime {
    /// <summary>Seconds per physics step.</summary>
    float fixedDeltaTime { get; }
}
