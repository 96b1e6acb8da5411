// Stands in for Rewired's ReInput (input library, not served by any registry): hands out the players and the controllers.
using System.Collections.Generic;

namespace Rewired {
    public static class ReInput {
        public static PlayerSet players { get; } = new PlayerSet();
        public static ControllerSet controllers { get; } = new ControllerSet();

        /// <summary>One Player per zero-based index, made on first request and kept.</summary>
        public class PlayerSet {
            readonly Dictionary<int, Player> _players = new Dictionary<int, Player>();

            public Player GetPlayer(int index) {
                if (!_players.TryGetValue(index, out Player p)) _players[index] = p = new Player(index);
                return p;
            }
        }

        /// <summary>The keyboard and mouse, always there, and the joysticks the VirtualDevice connects.</summary>
        public class ControllerSet {
            public Controller Keyboard { get; } = new Controller("Keyboard", ControllerType.Keyboard);
            public Controller Mouse { get; } = new Controller("Mouse", ControllerType.Mouse);
            public IList<Controller> Joysticks { get { return VirtualDevice.joysticks.AsReadOnly(); } }
        }
    }
}
