using strange.extensions.command.impl;

public class SpawnMobCmd : Command {
    public override void Execute() {
    }
}
