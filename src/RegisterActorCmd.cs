/*
 * A strange command; running it changes no state.
 */
using strange.extensions.command.impl;

public class RegisterActorCmd : Command {
    public override void Execute() {
    }
}
