using strange.extensions.command.impl;

public class SpawnPlayerCmd : Command {
    public override void Execute() {
    }
}
