/// <summary>
/// A chest that stays shut until unlocked, as an event room's crate is until its mobs are dead.
/// Used while locked, it starts its room's event.
/// </summary>
public class LootBoxLocked : LootBox {
    public bool locked = true;

    public void Unlock() {
        locked = false;
    }

    public override bool canUse {
        get { return locked; }
    }

    public override UseableType type {
        get { return UseableType.NONE; }
    }

    protected override void OnUse(IPlayer_Mediator user) {
        GetComponentInParent<Room>().ActivateEventRoom(user);
    }
}
