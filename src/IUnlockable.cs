namespace Unlockables {
    /// <summary>
    /// Something the player unlocks, known by its guid.
    /// </summary>
    public interface IUnlockable {
        string guid { get; }
    }
}
