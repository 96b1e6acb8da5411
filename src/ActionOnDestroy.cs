/*
 * Base view whose overridable hooks run on destroy and on disable, but only when the injected
 * quitting setting exists and reads false.
 */
using UnityEngine;
using UnityEngine.Events;
using strange.extensions.mediation.impl;

public class ActionOnDestroy : View {
    [Inject(GApp.bQUITTING)]
    public ISetting<bool> isQuitting { get; set; }

    protected override void OnDestroy() {
        base.OnDestroy();

        // A missing setting, as before injection, suppresses the hook just as quitting does.
        if (isQuitting != null && !isQuitting.val) {
            DoOnDestroy();
        }
    }

    void OnDisable() {
        if (isQuitting != null && !isQuitting.val) {
            DoOnDisable();
        }
    }

    protected virtual void DoOnDestroy() { }
    protected virtual void DoOnDisable() { }
}
