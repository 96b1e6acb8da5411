// Stands in for the strange IoC library (outside code, no registry serves it); written from the game's calls.
// The game only names this namespace in a using.
namespace strange.extensions.common.api { }
