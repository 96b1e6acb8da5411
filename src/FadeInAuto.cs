/*
 * On Start, dispatches a single two-second fade from black to clear through the injected fade
 * signal, with an empty completion callback.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public class FadeInAuto : View {
    [Inject]
    public FadeSignal fadeIn { get; set; }

    protected override void Start() {
        base.Start();

        fadeIn.Dispatch(
            new FadeStage[] { new FadeStage(Color.black, Color.clear, 2f, false, false, false, true) },
            (() => {}),
            true
        );
    }
}
