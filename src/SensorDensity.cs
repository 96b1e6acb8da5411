/// <summary>
/// Which of a mob's proximity sensors a poll uses: all round, only its underside, or the rays ahead
/// or behind it.
/// </summary>
public enum SensorDensity {
    ALL,
    DOWN_ONLY,
    FRONT,
    BACK
}
