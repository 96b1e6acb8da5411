// Stand-in for the Unity.Linq namespace (outside code, not served by any registry); the game only names it.
namespace Unity.Linq { }
