using strange.extensions.command.impl;

public class FadeShakeCmd : Command {
    public override void Execute() {
    }
}
