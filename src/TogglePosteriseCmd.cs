/*
 * A strange Command whose Execute override has an empty body, so running it does nothing.
 */
using strange.extensions.command.impl;

public class TogglePosteriseCmd : Command {
    public override void Execute() {
    }
}
