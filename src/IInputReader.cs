/// <summary>
/// One player's controls as signals. ReadInputGame and ReadInputUI are called once a frame (by
/// Input_Mediator) to read the device and dispatch.
/// </summary>
public interface IInputReader {
    InputSignalThrust onThrust { get; }
    InputSignalRotate onRotate { get; }
    /// <summary>Dispatched after a frame's thrust and rotation.</summary>
    InputSignalEnd onEndInputs { get; }

    InputSignal onBoost { get; }
    InputSignal onFire1 { get; }
    InputSignal onFire2 { get; }
    InputSignal onItem { get; }
    InputSignal onUse { get; }
    InputSignal onQEquip { get; }
    InputSignal onMap { get; }
    InputSignal onMenu { get; }
    InputSignal onInventory { get; }
    InputSignal onDrop { get; }
    InputSignal onUINextPage { get; }
    InputSignal onUIPrevPage { get; }
    InputSignal onUIConfirm { get; }
    InputSignal onUICancel { get; }

    void ReadInputGame(float dT, float time, float uTime);
    void ReadInputUI(float dT, float time, float uTime);
}
