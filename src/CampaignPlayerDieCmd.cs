using strange.extensions.command.impl;

public class CampaignPlayerDieCmd : Command {
    public override void Execute() {
    }
}
