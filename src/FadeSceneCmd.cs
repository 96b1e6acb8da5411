using strange.extensions.command.impl;

public class FadeSceneCmd : Command {
    public override void Execute() {
    }
}
