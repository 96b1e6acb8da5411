using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// Turns the pixelating image effect on each camera in the scene on or off.
/// </summary>
public class TogglePixelCmd : Command {
    public override void Execute() {
        foreach (PixelImageEffect p in Object.FindObjectsOfType<PixelImageEffect>()) {
            p.enabled = !p.enabled;
        }
    }
}
