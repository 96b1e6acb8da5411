// Stand-in for the localisation library's namespace (outside code, not served by any registry); the game only names it.
namespace Polyglot { }
