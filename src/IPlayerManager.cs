using System.Collections.ObjectModel;

public interface IPlayerManager : IChassisManager {
    /// <summary>The ships that can be chosen, in the table's order.</summary>
    ReadOnlyCollection<ActorMeta> actors { get; }
    /// <summary>The saved player's campaign level; below 0 when there is no save.</summary>
    int levelToLoad { get; }
}
