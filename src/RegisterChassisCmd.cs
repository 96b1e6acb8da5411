using System.Collections.Generic;
using strange.extensions.command.impl;

/// <summary>
/// A chassis that is a player's joins the players, under its PlayerID.
/// </summary>
public class RegisterChassisCmd : Command {
    [Inject]
    public IChassis_Mediator chassis { get; set; }
    [Inject]
    public ISettingWriter<Dictionary<PlayerID, IPlayer_Mediator>> players { get; set; }

    public override void Execute() {
        IPlayer_Mediator player = chassis as IPlayer_Mediator;
        if (player != null) {
            Dictionary<PlayerID, IPlayer_Mediator> all = players.val;
            all[chassis.playerID] = player;
            // Written back so that the players' listeners hear of it.
            players.val = all;
        }
    }
}
