using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

/// <summary>
/// Sits in the scene and signals each frame, so that its mediator reads input then.
/// </summary>
public class Input_View : View {
    public Signal onUpdate { get; } = new Signal();

    void Update() {
        onUpdate.Dispatch();
    }
}
