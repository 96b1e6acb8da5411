using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// Jolts the screen: each camera's ScreenJam gets one unit of intensity, which then fades out at its
/// own decay rate.
/// </summary>
public class FadeShakeCmd : Command {
    public override void Execute() {
        foreach (ScreenJam jam in Object.FindObjectsOfType<ScreenJam>()) {
            jam.AddIntensity(1f);
        }
    }
}
