// Stand-in for the UnityEngine.UI namespace (engine host, not served by any registry); the game's built files only name it so far.
namespace UnityEngine.UI { }
