using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

/// <summary>
/// Something in the level a player can use, injected as a view. Players touching its trigger are
/// kept in _touching.
/// </summary>
public abstract class UseableBase : View {
    protected List<IPlayer_Mediator> _touching = new List<IPlayer_Mediator>();

    public abstract bool canUse { get; }
    public abstract UseableType type { get; }

    /// <summary>
    /// Used only while canUse; PostUse follows the use.
    /// </summary>
    public void Use(IPlayer_Mediator user) {
        if (!canUse) return;
        OnUse(user);
        PostUse();
    }

    protected abstract void OnUse(IPlayer_Mediator user);

    /// <summary>Whether the player touches it, and so may use it.</summary>
    public bool Touches(IPlayer_Mediator player) {
        return _touching.Contains(player);
    }

    public virtual void PostUse() {
    }

    void OnTriggerEnter(Collider col) {
        IPlayer_Mediator player = col.gameObject.GetInterfaceInParent<IPlayer_Mediator>();
        if (player != null && !_touching.Contains(player)) _touching.Add(player);
    }

    void OnTriggerExit(Collider col) {
        IPlayer_Mediator player = col.gameObject.GetInterfaceInParent<IPlayer_Mediator>();
        if (player != null) _touching.Remove(player);
    }
}
