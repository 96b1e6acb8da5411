using strange.extensions.command.impl;

/// <summary>
/// Runs once at launch. Injecting the preference and graphics managers makes them, and making them
/// pushes the saved preferences and graphics settings into the live settings and the engine.
/// </summary>
public class GameStartCmd : Command {
    [Inject]
    public IGamePrefsMgr gamePrefs { get; set; }
    [Inject]
    public IPerfMgr perf { get; set; }

    public override void Execute() {
    }
}
