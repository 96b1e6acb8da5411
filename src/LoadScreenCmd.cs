using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// Shows the scene's loading screen, under the context object, while a level is made, and hides it
/// after. A scene without one shows nothing.
/// </summary>
public class LoadScreenCmd : Command {
    [Inject]
    public bool show { get; set; }
    [Inject(GApp.tCONTEXT_PARENT)]
    public ISetting<Transform> contextParent { get; set; }

    public override void Execute() {
        LoadingScreen screen = contextParent.val.GetComponentInChildren<LoadingScreen>(true);
        if (screen != null) {
            screen.gameObject.SetActive(show);
        }
    }
}
