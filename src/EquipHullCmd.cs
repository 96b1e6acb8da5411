using strange.extensions.command.impl;

public class EquipHullCmd : Command {
    public override void Execute() {
    }
}
