/// <summary>
/// A chest that stays shut until unlocked, as an event room's crate is until its mobs are dead.
/// </summary>
public class LootBoxLocked : LootBox {
    public bool locked = true;

    public void Unlock() {
        locked = false;
    }
}
