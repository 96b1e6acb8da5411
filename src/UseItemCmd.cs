using strange.extensions.command.impl;

public class UseItemCmd : Command {
    public override void Execute() {
    }
}
