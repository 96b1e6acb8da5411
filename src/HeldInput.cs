using System;

/// <summary>
/// Splits one button into a tap and a hold. A release before holdTime dispatches the click signal
/// once (STARTED); reaching holdTime dispatches the hold signal (STARTED) and no click follows.
/// When continuous, the hold signal goes on with ON each held frame and ENDED on release.
/// </summary>
public class HeldInput {
    private InputSignal _onClick;
    private InputSignal _onHold;
    private Func<string, InputState> _state;
    private string _name;
    private float _holdTime;
    private bool _continuous;

    // Seconds the button has been held since its press; -1 when no press is being tracked.
    private float _held = -1;
    private bool _holding;

    public HeldInput(InputSignal onClick, InputSignal onHold, Func<string, InputState> state, string name, float holdTime, bool continuous = true) {
        _onClick = onClick;
        _onHold = onHold;
        _state = state;
        _name = name;
        _holdTime = holdTime;
        _continuous = continuous;
    }

    public void Update(float dT) {
        switch (_state(_name)) {
            case InputState.STARTED:
                _held = 0;
                _holding = false;
                break;
            case InputState.ON:
                if (_held < 0) break;
                _held += dT;
                if (!_holding && _held >= _holdTime) {
                    _holding = true;
                    Dispatch(_onHold, InputState.STARTED, dT);
                } else if (_holding && _continuous) {
                    Dispatch(_onHold, InputState.ON, dT);
                }
                break;
            case InputState.ENDED:
                if (_holding) {
                    if (_continuous) Dispatch(_onHold, InputState.ENDED, dT);
                } else if (_held >= 0) {
                    Dispatch(_onClick, InputState.STARTED, dT);
                }
                Reset();
                break;
        }
    }

    /// <summary>
    /// Forgets a press in progress, so its release dispatches nothing.
    /// </summary>
    public void Reset() {
        _held = -1;
        _holding = false;
    }

    private void Dispatch(InputSignal signal, InputState state, float dT) {
        signal.Dispatch(new InputEvent { state = state, dT = dT });
    }
}
