/*
 * A useable that works once. Using it marks it used and drops the user from the touching list, and
 * PostUse then deactivates the parent object rather than this one.
 */
using UnityEngine;

public class DeactivateOnUse : UseableBase {
    protected bool _used;

    protected override void OnUse(IPlayer_Mediator user) {
        _used = true;
        if (_touching.Contains(user)) { // remove from touching list so it doesn't flash label
            _touching.Remove(user);
        }
    }

    public override void PostUse() {
        if (!canUse) {
            transform.parent.gameObject.SetActive(false);
        }
    }

    public override bool canUse {
        get { return !_used; }
    }

    public override UseableType type {
        get { return UseableType.NONE; }
    }
}
