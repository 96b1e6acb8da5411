/*
 * Runs timed colour and darkening fades for one camera layer, with subclasses storing the fade and
 * col values in their own materials. ForceInit must come first: it adds the instance to a static
 * list, starts one Tick coroutine on Coroutiner and calls Init. Fade then sets up a stage and
 * picks a FadeMode from whether the stage's start and end colours are black. Each frame, Tick
 * advances t, calls DoFade to interpolate and, on the first idle frame after the stage ends,
 * reports through the stage callback. A stage with a negative time is applied and reported inside
 * Fade itself.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using System;
using System.Collections;
using System.Collections.Generic;


public abstract class CameraFade : View, IForceInit
{

    /// <summary>
    /// Holds every instance that ForceInit has registered; OnDestroy removes it again, and all
    /// exposes it read-only.
    /// </summary>
    private static List<CameraFade> _all = new List<CameraFade>();

    [Inject]
    public ITime time { get; set; }

    protected FadeStage stage
    {
        get;
        private set;
    }

    protected float t
    {
        get;
        private set;
    }

    protected abstract float fade { get; set; }
    protected abstract Color col { get; set; }


    bool _isFading;
    /// <summary>
    /// A paused stage does not change fade or col, but its time still runs out and it still
    /// reports.
    /// </summary>
    bool _isPaused;
    public static System.Collections.ObjectModel.ReadOnlyCollection<CameraFade> all
    {
        get
        {
            return _all.AsReadOnly();
        }
    }

    /// <summary>
    /// Set on each fading frame, so the end-of-stage branch in Tick runs exactly once, on the first
    /// frame after _isFading clears.
    /// </summary>
    bool _wasActive;
    bool _realtime;

    /// <summary>
    /// Chosen in Fade from the stage colours; DoFade interpolates differently for each value.
    /// </summary>
    protected enum FadeMode
    {
        CC,
        BC,
        CB,
        BB
    }

    protected FadeMode mode
    {
        get;
        private set;
    }

    Action<CameraFade> _onStageEnd;
    Coroutine _tick;

    /// <summary>
    /// Start and end alpha for BB mode, which DoFade interpolates into fade.
    /// </summary>
    float sBlack = 0f;
    float eBlack = 0f;

    /// <summary>
    /// While false, Tick keeps advancing time but DoFade changes nothing.
    /// </summary>
    bool _isEnabled = false;

    private void OnEnable()
    {
        _isEnabled = true;
    }

    private void OnDisable()
    {
        _isEnabled = false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (_all.Contains(this))
        {
            _all.Remove(this);
        }
        if (_tick != null)
        {
            // Tick runs on Coroutiner rather than on this component, so it has to be stopped here
            // or it would outlive the object.
            Coroutiner.StopCoroutine(_tick);
        }
    }

    /// <summary>
    /// Must run before any Fade call. It registers this instance, starts Tick once and creates the
    /// material behind fade and col.
    /// </summary>
    public void ForceInit()
    {
        if (!_all.Contains(this))
        {
            _all.Add(this);
        }

        // The guard keeps it to one Tick per instance when ForceInit is called again, but Init
        // still runs on every call.
        if (_tick == null)
        {
            _tick = Coroutiner.StartCoroutine(Tick());
        }

        Init();
    }

    protected virtual bool ShouldFade(FadeStage fs) { return false; }

    public void Fade(FadeStage fs, Action<CameraFade> onStageEnd, bool realtime)
    {
        // The stage's own pause flag or this subclass's ShouldFade can exclude it.
        _isPaused = fs.pause || !ShouldFade(fs);

        stage = fs;
        t = 0f;
        _realtime = realtime;
        _onStageEnd = onStageEnd;
        _isFading = true;
        enabled = true;

        if (!_isPaused)
        {

            // Alpha decides between the modes. For example, start (0,0,0,1) with end (1,0,0,1)
            // gives BC. The same start with alpha 0 gives CC. Two black colours give BB whatever
            // their alpha.
            if (IsBlack(fs.start) && IsBlack(fs.end))
            {
                mode = FadeMode.BB;
            }
            else if (IsBlack(fs.start) && fs.start.a != 0f && fs.end.a != 0f)
            {
                mode = FadeMode.BC;
            }
            else if (IsBlack(fs.end) && fs.start.a != 0f && fs.end.a != 0f)
            {
                mode = FadeMode.CB;
            }
            else
            {
                mode = FadeMode.CC;
            }

            switch (mode)
            {
                case FadeMode.BC:
                    fade = 1f;
                    col = Color.clear;
                    break;
                case FadeMode.CB:
                    fade = 1f;
                    col = stage.start;
                    break;
                case FadeMode.CC:
                    fade = 0f;
                    col = stage.start;
                    break;
                case FadeMode.BB:
                    fade = fs.start.a;
                    col = Color.clear;
                    sBlack = fs.start.a;
                    eBlack = fs.end.a;
                    break;
            }
        }

        // A negative time jumps straight to the end values and reports now. Tick then ends the
        // stage on its next frame without reporting a second time.
        if (fs.time < 0)
        {
            if (_isEnabled && !_isPaused)
            {
                DoFade(true);
            }
            _onStageEnd(this);
        }
    }

    bool IsBlack(Color col)
    {
        // Alpha is ignored, so transparent black also counts as black.
        return col.b == 0f && col.g == 0f && col.r == 0f;
    }

    IEnumerator Tick()
    {
        while (true)
        {
            if (_isFading)
            {
                if (_isEnabled && !_isPaused)
                {
                    DoFade();
                }
                // _realtime picks time.uDeltaTime over time.deltaTime.
                t += _realtime ? time.uDeltaTime : time.deltaTime;
                if (t > stage.time)
                {
                    // Clamped, and the end values are forced, so the stage finishes exactly on its
                    // end colour even when the last step overshoots.
                    t = stage.time;
                    if (_isEnabled && !_isPaused)
                    {
                        DoFade(true);
                    }
                    _isPaused = false;
                    _isFading = false;
                }
                _wasActive = true;
            }
            else if (_wasActive)
            {
                _wasActive = false;

                // Disables only when fully clear, so an idle fade renders nothing. A stage with a
                // negative time has already reported, in Fade.
                if (fade == 0f && col.a == 0f)
                {
                    enabled = false;
                }
                if (stage.time >= 0)
                {
                    _onStageEnd(this);
                }
            }

            yield return null;

        }

    }

    void DoFade(bool forceEnd = false)
    {
        if (!_isEnabled) return;
        // per is the fraction of the stage elapsed; t = 0.5 with stage.time = 2 gives 0.25.
        float per = forceEnd ? 1 : t / stage.time;

        switch (mode)
        {
            case FadeMode.BC:
                // In BC only col moves, from clear to the end colour, while fade stays at the 1
                // that Fade set.
                col = Color.Lerp(Color.clear, stage.end, per);
                break;
            case FadeMode.CB:
                col = Color.Lerp(stage.start, Color.clear, per);
                break;
            case FadeMode.CC:
                col = Color.Lerp(stage.start, stage.end, per);
                break;
            case FadeMode.BB:
                // In BB only fade moves, from the start alpha to the end alpha.
                fade = Mathf.Lerp(sBlack, eBlack, per);
                break;
        }
    }

    protected abstract void Init();

    public abstract string layer { get; }
}
