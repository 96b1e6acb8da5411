// Stand-in for the behaviour-tree runtime's namespace (outside code, not served by any registry).
namespace Behave.Runtime { }
