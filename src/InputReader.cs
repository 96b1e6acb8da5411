using System.Collections.Generic;

/// <summary>
/// The signals of an IInputReader and the helpers that turn read states into dispatches. A
/// subclass reads its source in ReadInputGame and ReadInputUI; the base reads nothing.
/// </summary>
public abstract class InputReader : IInputReader {
    public InputSignalThrust onThrust { get; } = new InputSignalThrust();
    public InputSignalRotate onRotate { get; } = new InputSignalRotate();
    public InputSignalEnd onEndInputs { get; } = new InputSignalEnd();

    public InputSignal onBoost { get; } = new InputSignal();
    public InputSignal onFire1 { get; } = new InputSignal();
    public InputSignal onFire2 { get; } = new InputSignal();
    public InputSignal onFire1Click { get; } = new InputSignal();
    public InputSignal onFire1Hold { get; } = new InputSignal();
    public InputSignal onFire2Click { get; } = new InputSignal();
    public InputSignal onFire2Hold { get; } = new InputSignal();
    public InputSignal onSwitch1 { get; } = new InputSignal();
    public InputSignal onSwitch2 { get; } = new InputSignal();
    public InputSignal onFireMode1 { get; } = new InputSignal();
    public InputSignal onNextItem { get; } = new InputSignal();
    public InputSignal onPrevItem { get; } = new InputSignal();
    public InputSignal onItem { get; } = new InputSignal();
    public InputSignal onHealth { get; } = new InputSignal();
    public InputSignal onUse { get; } = new InputSignal();
    public InputSignal onQEquip { get; } = new InputSignal();
    public InputSignal onMap { get; } = new InputSignal();

    public InputSignal onDevMenu { get; } = new InputSignal();
    public InputSignal onMenu { get; } = new InputSignal();
    public InputSignal onInventory { get; } = new InputSignal();
    public InputSignal onDrop { get; } = new InputSignal();
    public InputSignal onUINextPage { get; } = new InputSignal();
    public InputSignal onUIPrevPage { get; } = new InputSignal();
    public InputSignal onUIConfirm { get; } = new InputSignal();
    public InputSignal onUICancel { get; } = new InputSignal();
    public InputSignalFloat onUIX { get; } = new InputSignalFloat();
    public InputSignalFloat onUIY { get; } = new InputSignalFloat();

    private Dictionary<InputSignalFloat, float> _lastAxis = new Dictionary<InputSignalFloat, float>();

    public virtual void ReadInputGame(float dT, float time, float uTime) { }
    public virtual void ReadInputUI(float dT, float time, float uTime) { }

    /// <summary>
    /// Dispatches on the press frame, every held frame and the release frame.
    /// </summary>
    protected void ProcessButton(InputState state, InputSignal signal, float dT) {
        if (state != InputState.OFF) signal.Dispatch(new InputEvent { state = state, dT = dT });
    }

    /// <summary>
    /// Dispatches on the press frame only.
    /// </summary>
    protected void ProcessButtonDown(InputState state, InputSignal signal, float dT) {
        if (state == InputState.STARTED) signal.Dispatch(new InputEvent { state = state, dT = dT });
    }

    /// <summary>
    /// Treats a non-zero axis as a held button: STARTED when it leaves 0, ON while it stays off 0,
    /// ENDED (with 0) when it returns; nothing while it rests at 0.
    /// </summary>
    protected void ProcessUIAxis(float value, InputSignalFloat signal, float dT) {
        float last;
        _lastAxis.TryGetValue(signal, out last);
        _lastAxis[signal] = value;

        InputState state;
        if (value != 0) state = last == 0 ? InputState.STARTED : InputState.ON;
        else if (last != 0) state = InputState.ENDED;
        else return;
        signal.Dispatch(value, new InputEvent { state = state, dT = dT });
    }

    /// <summary>
    /// Stamps dT and dispatches while there is thrust, and once more when it drops to zero.
    /// </summary>
    protected void ProcessThrust(ref InputThrust thrust, InputThrust last, float dT) {
        thrust.dT = dT;
        if (thrust.x != 0 || thrust.y != 0 || thrust.z != 0 || last.x != 0 || last.y != 0 || last.z != 0)
            onThrust.Dispatch(thrust);
    }

    /// <summary>
    /// Stamps dT and dispatches while there is rotation, and once more when it drops to zero.
    /// </summary>
    protected void ProcessRotation(ref InputRotate rotate, InputRotate last, float dT) {
        rotate.dT = dT;
        if (rotate.pitch != 0 || rotate.yaw != 0 || rotate.roll != 0 || last.pitch != 0 || last.yaw != 0 || last.roll != 0)
            onRotate.Dispatch(rotate);
    }
}
