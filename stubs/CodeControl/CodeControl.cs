// Stand-in for the CodeControl library's namespace (outside code, not served by any registry); the game only names it.
namespace CodeControl { }
