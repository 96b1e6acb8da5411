/// <summary>
/// A button's state on one frame: STARTED on the press frame, ON while held, ENDED on the release
/// frame, otherwise OFF.
/// </summary>
public enum InputState {
    OFF,
    STARTED,
    ON,
    ENDED
}
