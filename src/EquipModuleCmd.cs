using strange.extensions.command.impl;

public class EquipModuleCmd : Command {
    public override void Execute() {
    }
}
