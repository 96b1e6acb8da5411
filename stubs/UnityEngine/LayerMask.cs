// Stand-in for the Unity engine's physics layer masks (engine host, not served by any registry): UnityEngine.LayerMask.
namespace UnityEngine {
    /// <summary>A bit per layer; layer names come from a fixed table.</summary>
    public struct LayerMask {
        int _mask;

        /// <summary>
        /// Unity's built-in layers, then the project's own layers named in the game's code, from 8 up.
        /// Unnamed slots are empty.
        /// </summary>
        static readonly string[] _layerNames = {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Pathnode", "Environment", "StaticProps", "Props", "PlayerShields", "EnemyShields", "IgnorePickups", "DoorTrigger",
            "Transparent", "Map", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "",
        };

        public int value {
            get { return _mask; }
            set { _mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask._mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { _mask = intVal }; }

        /// <summary>The layer's index, or -1 for a name not in the table.</summary>
        public static int NameToLayer(string layerName) {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return System.Array.IndexOf(_layerNames, layerName);
        }

        /// <summary>The mask of the named layers; unknown names add nothing.</summary>
        public static int GetMask(params string[] layerNames) {
            if (layerNames == null) throw new System.ArgumentNullException(nameof(layerNames));
            int mask = 0;
            foreach (string name in layerNames) {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
