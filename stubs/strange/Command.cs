// Stands in for the strange IoC library (outside code, no registry serves it); written from the game's calls.
namespace strange.extensions.command.impl {
    /// <summary>Made (or taken from its pool) and injected each time its signal dispatches, then executed.</summary>
    public abstract class Command {
        public abstract void Execute();
    }
}
