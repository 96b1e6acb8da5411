using strange.extensions.command.impl;

public class RegisterChassisCmd : Command {
    public override void Execute() {
    }
}
