using strange.extensions.command.impl;

/// <summary>
/// Runs once at launch. Injecting the preference manager makes it, and making it pushes the saved
/// preferences into the live settings.
/// </summary>
public class GameStartCmd : Command {
    [Inject]
    public IGamePrefsMgr gamePrefs { get; set; }

    public override void Execute() {
    }
}
