using strange.extensions.command.impl;

public class CraftDummyCmd : Command {
    public override void Execute() {
    }
}
