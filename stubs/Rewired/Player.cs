// Stands in for Rewired's Player (input library, not served by any registry): reads its actions from the VirtualDevice.
namespace Rewired {
    public class Player {
        readonly int _index;

        internal Player(int index) { _index = index; }

        /// <summary>True every frame the action's button is held.</summary>
        public bool GetButton(string action) { return VirtualDevice.Held(_index, action); }
        /// <summary>True only on the frame the button goes down.</summary>
        public bool GetButtonDown(string action) { return VirtualDevice.Pressed(_index, action); }
        /// <summary>True only on the frame the button comes up.</summary>
        public bool GetButtonUp(string action) { return VirtualDevice.Released(_index, action); }
        public float GetAxis(string action) { return VirtualDevice.Axis(_index, action); }
    }
}
