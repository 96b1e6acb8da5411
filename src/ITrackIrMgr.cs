using strange.extensions.signal.impl;

/// <summary>
/// The TrackIR head tracker: its status, and the signal sent with the new and the old status when
/// it changes.
/// </summary>
public interface ITrackIrMgr {
    TrackIrStatus status { get; }
    Signal<TrackIrStatus, TrackIrStatus> onChangeStatus { get; }
}
