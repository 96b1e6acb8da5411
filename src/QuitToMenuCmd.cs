using strange.extensions.command.impl;
using UnityEngine.SceneManagement;

/// <summary>
/// Drops the run's spawn data and loads the menu, the first scene of the build.
/// </summary>
public class QuitToMenuCmd : Command {
    [Inject]
    public ILevelMgr levelMgr { get; set; }

    public override void Execute() {
        levelMgr.Clear();
        SceneManager.LoadScene(0);
    }
}
