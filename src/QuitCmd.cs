/*
 * Calls Application.Quit, which has no effect inside the Unity editor.
 */
using strange.extensions.command.impl;
using UnityEngine;

public class QuitCmd : Command {
    public override void Execute() {
        Application.Quit();
    }
}
