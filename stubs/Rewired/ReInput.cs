// Stands in for Rewired's ReInput (input library, not served by any registry): hands out the players.
using System.Collections.Generic;

namespace Rewired {
    public static class ReInput {
        public static PlayerSet players { get; } = new PlayerSet();

        /// <summary>One Player per zero-based index, made on first request and kept.</summary>
        public class PlayerSet {
            readonly Dictionary<int, Player> _players = new Dictionary<int, Player>();

            public Player GetPlayer(int index) {
                if (!_players.TryGetValue(index, out Player p)) _players[index] = p = new Player(index);
                return p;
            }
        }
    }
}
