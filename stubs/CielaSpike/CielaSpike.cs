// Stand-in for the threaded-coroutine library's namespace (outside code, not served by any registry); the game only names it.
namespace CielaSpike { }
