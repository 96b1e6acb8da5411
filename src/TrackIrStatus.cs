/// <summary>
/// The TrackIR head tracker's state: none found, found, or tracking.
/// </summary>
public enum TrackIrStatus {
    NONE,
    CONNECTED,
    TRACKING
}
