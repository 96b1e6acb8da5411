using strange.extensions.command.impl;

public class SavePlayerCmd : Command {
    public override void Execute() {
    }
}
