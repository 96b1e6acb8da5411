using System.Collections.ObjectModel;
using Unlockables;

public interface IUnlockablesMgr {
    /// <summary>Every unlockable of the manager, locked or not, in its table's order.</summary>
    ReadOnlyCollection<IUnlockable> unlockables { get; }
}
