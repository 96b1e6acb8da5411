using strange.extensions.mediation.impl;
using UnityEngine;

/// <summary>
/// Each frame of its Input_View, has every reader of the model read its game input, then its UI
/// input. UI reading uses unscaled time, so menus and tutorial timers run while the game is paused.
/// </summary>
public class Input_Mediator : Mediator {
    [Inject]
    public Input_View view { get; set; }

    [Inject]
    public IInput_Model model { get; set; }

    public override void OnRegister() {
        view.onUpdate.AddListener(ReadInputs);
    }

    public override void OnRemove() {
        view.onUpdate.RemoveListener(ReadInputs);
    }

    void ReadInputs() {
        foreach (IInputReader reader in model.readers) {
            reader.ReadInputGame(Time.deltaTime, Time.time, Time.unscaledTime);
            reader.ReadInputUI(Time.unscaledDeltaTime, Time.time, Time.unscaledTime);
        }
    }
}
