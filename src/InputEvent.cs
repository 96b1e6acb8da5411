/// <summary>
/// What a button signal carries: the button's state and the frame's time step.
/// </summary>
public struct InputEvent {
    public InputState state;
    public float dT;
}
