using strange.extensions.command.impl;

public class TogglePixelCmd : Command {
    public override void Execute() {
    }
}
