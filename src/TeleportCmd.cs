using strange.extensions.command.impl;

public class TeleportCmd : Command {
    public override void Execute() {
    }
}
