using strange.extensions.signal.impl;

/// <summary>
/// The campaign's tutorial manager: the tutorial is on while the game setting says so; stages
/// are switched by dispatching onActivateStage.
/// </summary>
public class TutorialMgrCmp : ITutorialMgr {
    [Inject(SGame.bTUTORIAL)]
    public ISetting<bool> tutorialSetting { get; set; }

    public bool tutorial { get { return tutorialSetting.val; } }

    public Signal<TutorialStage, bool> onActivateStage { get; } = new Signal<TutorialStage, bool>();
}
