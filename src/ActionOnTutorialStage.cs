using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using strange.extensions.mediation.impl;

/// <summary>
/// Runs events when the tutorial manager turns the chosen stage on or off, each with an optional
/// delay. Placed with an ActionOnPlayerTrigger that calls ActivateStage, it turns its stage on
/// where the player reaches it.
/// </summary>
public class ActionOnTutorialStage : View {
    ITutorialMgr _mgr;

    [SerializeField]
    TutorialStage _stage;
    [SerializeField]
    float _onDelay, _offDelay;
    [SerializeField]
    UnityEvent _onStageOn, _onStageOff, _onTutEnabled;

    [Inject]
    public ITutorialMgr mgr {
        get {
            return _mgr;
        }
        // Subscribes at injection; OnDestroy unsubscribes.
        set {
            value.onActivateStage.AddListener(OnActivateStage);
            _mgr = value;
        }
    }

    protected override void Start() {
        base.Start();

        // Relies on mgr having been injected before Start.
        if (mgr.tutorial) {
            _onTutEnabled.Invoke();
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        if (_mgr != null) _mgr.onActivateStage.RemoveListener(OnActivateStage);
    }

    /// <summary>
    /// Turns the chosen stage on through the tutorial manager.
    /// </summary>
    public void ActivateStage() {
        mgr.onActivateStage.Dispatch(_stage, true);
    }

    void OnActivateStage(TutorialStage s, bool on) {
        if (s == _stage) {
            // Zero or negative delay runs the event immediately in the same call.
            if (on && _onDelay > 0) {
                StartCoroutine(Delay(on, _onDelay));
            } else if (!on && _offDelay > 0) {
                StartCoroutine(Delay(on, _offDelay));
            } else {
                Do(on);
            }
        }
    }

    /// <summary>
    /// Delayed runs are not cancelled, so a quick on then off can still fire both in order.
    /// </summary>
    IEnumerator Delay(bool on, float delay) {
        yield return new WaitForSeconds(delay);
        Do(on);
    }

    void Do(bool on) {
        if (on) {
            _onStageOn.Invoke();
        } else {
            _onStageOff.Invoke();
        }
    }
}
