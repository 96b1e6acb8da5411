using System;
using System.Collections.Generic;
using strange.extensions.command.impl;

/// <summary>
/// Runs the fade stages in order on every set-up CameraFade: a stage ends when each fade has
/// reported it, then the next starts; after the last, onEnd is called. With no fades the stages
/// end at once.
/// </summary>
public class FadeSceneCmd : Command {
    [Inject]
    public FadeStage[] stages { get; set; }

    [Inject]
    public Action onEnd { get; set; }

    [Inject]
    public bool realtime { get; set; }

    private List<CameraFade> _fades;
    private HashSet<CameraFade> _ended = new HashSet<CameraFade>();
    private int _stage = -1;
    private bool _starting;

    public override void Execute() {
        _fades = new List<CameraFade>(CameraFade.all);
        NextStage();
    }

    private void NextStage() {
        _stage++;
        _ended.Clear();
        if (_stage >= stages.Length) {
            if (onEnd != null) {
                onEnd();
            }
            return;
        }

        // A fade whose stage time is negative reports at once, inside Fade, so the stage is only
        // checked once every fade has it.
        int stage = _stage;
        _starting = true;
        foreach (CameraFade f in _fades) {
            f.Fade(stages[stage], cf => OnStageEnd(stage, cf), realtime);
        }
        _starting = false;
        CheckStage();
    }

    private void OnStageEnd(int stage, CameraFade f) {
        // A fade may report a stage again after it ended; only the running stage counts.
        if (stage != _stage) {
            return;
        }
        _ended.Add(f);
        if (!_starting) {
            CheckStage();
        }
    }

    private void CheckStage() {
        // Fades destroyed during the stage never report.
        _fades.RemoveAll(f => f == null);
        if (_fades.TrueForAll(_ended.Contains)) {
            NextStage();
        }
    }
}
