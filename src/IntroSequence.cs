/*
 * Steps through intro stages on each press of the injected player's use input. It moves to the
 * next level on the equip input or after the last stage. Each press picks the fulcrum list when
 * that option is on and all text logs are found, and the regular list otherwise, so the choice is
 * made again on every press.
 */
using UnityEngine;
using UnityEngine.Events;
using strange.extensions.mediation.impl;

public class IntroSequence : View {
    [SerializeField]
    bool _useFulcrum;
    [SerializeField]
    UnityEvent _onStart;
    [Header("Regular")]
    [SerializeField]
    UnityEvent[] _stages;
    [Header("Fulcrum")]
    [SerializeField]
    UnityEvent[] _fulcrumStages;
    [Header("On End")]
    [SerializeField]
    UnityEvent _onEnd;
    [SerializeField]
    bool _allowSkip = true;
    /// <summary>
    /// Index of the next stage. It grows on every press, including presses past the end of the
    /// list.
    /// </summary>
    int stage;

    IInputReader _reader;

    /// <summary>
    /// Listeners are added at injection and removed when the intro goes with its scene.
    /// </summary>
    [Inject(PlayerID.ONE)]
    public IInputReader _input {
        set {
            _reader = value;
            value.onUse.AddListener(Next);
            value.onQEquip.AddListener(Skip);
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        if (_reader != null) {
            _reader.onUse.RemoveListener(Next);
            _reader.onQEquip.RemoveListener(Skip);
        }
    }

    [Inject]
    public NextLevelSignal _nextLevel { get; set; }

    [Inject]
    public ITextLogMgr _logMgr { get; set; }

    bool fulcrum {
        get { return _logMgr.allLogsFound; }
    }

    protected override void Start() {
        base.Start();
        _onStart.Invoke();
    }

    /// <summary>
    /// With 3 stages, presses 1 to 3 run stages 0 to 2, and press 4 fires the end event.
    /// </summary>
    void Next(InputEvent evt) {
        if (evt.state == InputState.STARTED) {
            if (_useFulcrum && fulcrum) {
                if (stage < _fulcrumStages.Length) {
                    _fulcrumStages[stage].Invoke();
                } else {
                    _onEnd.Invoke();
                    // Past the last stage, each press fires the end event and tries to skip; with
                    // skipping off, later presses fire the end event again.
                    Skip(evt); // when at end
                }
            } else if (stage < _stages.Length) {
                _stages[stage].Invoke();
            } else {
                _onEnd.Invoke();
                Skip(evt); // when at end
            }
            stage += 1;
        }
    }

    void Skip(InputEvent evt) {
        if (_allowSkip && evt.state == InputState.STARTED) {
            _nextLevel.Dispatch();
        }
    }

    public void EnableSkip() {
        _allowSkip = true;
    }

    //this one doesn't need signal cruft
    public void Next() {
        // Builds a STARTED event so UnityEvents can advance the sequence without input.
        InputEvent e = new InputEvent();
        e.state = InputState.STARTED;
        Next(e);
    }
}
