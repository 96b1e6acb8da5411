using strange.extensions.command.impl;

public class LoadScreenCmd : Command {
    public override void Execute() {
    }
}
