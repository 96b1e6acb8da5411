using strange.extensions.command.impl;

public class CraftCmd : Command {
    public override void Execute() {
    }
}
