// Stand-in for UnityEngine.Video (engine host, not served by any registry): the game only names the namespace.
namespace UnityEngine.Video { }
