using strange.extensions.command.impl;

public class PopulateChassisCmd : Command {
    public override void Execute() {
    }
}
