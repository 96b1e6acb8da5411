/*
 * Loads the scene named by the injected level string, replacing the open scenes.
 */
using strange.extensions.command.impl;
using UnityEngine.SceneManagement;

public class LoadLevelCmd : Command {
    [Inject]
    public string level { get; set; }

    public override void Execute() {
        SceneManager.LoadScene(level);
    }
}
