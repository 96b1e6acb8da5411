using strange.extensions.command.impl;

public class OnPlayerStartCmpCmd : Command {
    public override void Execute() {
    }
}
