using strange.extensions.signal.impl;

/// <summary>
/// The head tracker of a machine with no TrackIR: the status stays NONE, so onChangeStatus is
/// never sent.
/// </summary>
public class TrackIrMgr : ITrackIrMgr {
    public TrackIrStatus status {
        get { return TrackIrStatus.NONE; }
    }

    public Signal<TrackIrStatus, TrackIrStatus> onChangeStatus { get; } = new Signal<TrackIrStatus, TrackIrStatus>();
}
