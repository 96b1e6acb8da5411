using strange.extensions.command.impl;

public class AddPerkCmd : Command {
    public override void Execute() {
    }
}
