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
    InputSignal onFire1Click { get; }
    InputSignal onFire1Hold { get; }
    InputSignal onFire2Click { get; }
    InputSignal onFire2Hold { get; }
    InputSignal onSwitch1 { get; }
    InputSignal onSwitch2 { get; }
    InputSignal onFireMode1 { get; }
    InputSignal onNextItem { get; }
    InputSignal onPrevItem { get; }
    InputSignal onItem { get; }
    InputSignal onHealth { get; }
    InputSignal onUse { get; }
    InputSignal onQEquip { get; }
    InputSignal onMap { get; }

    InputSignal onDevMenu { get; }
    InputSignal onMenu { get; }
    InputSignal onInventory { get; }
    InputSignal onDrop { get; }
    InputSignal onUINextPage { get; }
    InputSignal onUIPrevPage { get; }
    InputSignal onUIConfirm { get; }
    InputSignal onUICancel { get; }
    InputSignalFloat onUIX { get; }
    InputSignalFloat onUIY { get; }

    void ReadInputGame(float dT, float time, float uTime);
    void ReadInputUI(float dT, float time, float uTime);
}
