using strange.extensions.command.impl;

public class AddModuleCmd : Command {
    public override void Execute() {
    }
}
