/// <summary>
/// Which unlockables, by category and guid, the player has unlocked.
/// </summary>
public interface IUnlockMgr {
    bool IsUnlocked(UnlockCat cat, string guid);
}
