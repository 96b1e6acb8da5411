/*
 * Flashes an object by driving a sibling CanvasGroup's alpha or by switching its child
 * MeshRenderers on and off. Flash stores the timing and starts Loop on Coroutiner, not on this
 * object, so the alpha setter must cope with this object being destroyed and OnDestroy must stop
 * the run. Loop can hide and wait first, then plays a sound and the curve once per flash. It ends
 * fully visible and can then hold and fade out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SL0;

public class Flasher : MonoBehaviour {
    [SerializeField]
    AnimationCurve _flashCurve;
    [SerializeField, FMODUnity.EventRef]
    string _soundOnFlash;
    [SerializeField]
    float _startFlashTime = 2f,
        _startFlashRate = 8f;
    [SerializeField]
    float _startSustainTime = -1f,
        _startReleaseTime = -1f;
    [Header("Flash on Start")]
    public bool _flashOnStart;
    [SerializeField]
    bool _startFlashRealtime;
    [SerializeField]
    float _startDelayTime;
    [SerializeField, Tooltip("If non-zero, random time between StartDelay and StartMaxDelay will be used")]
    float _startMaxDelayTime;
      

    /// <summary>
    /// Running state read by Loop. A delay, sustain or release of -1 or less switches that phase
    /// off.
    /// </summary>
    float _time = 1f, _t = 1f, _rate = 1f,
        _delayTime = -1f, _sustainTime = -1f, _releaseTime = -1f;

    CanvasGroup _cg;
    MeshRenderer[] _meshes;
    bool _realtime;

    Coroutine _flash;

    float alpha {
        set {
            // Unity null check: the coroutine runs on Coroutiner, not on this object.
            if (this == null) {
                return;
            }

            // Components are looked up on first use only; GetComponentsInChildren returns an
            // array, so _meshes stays non-null afterwards.
            if (_cg == null && _meshes == null) {
                _cg = GetComponent<CanvasGroup>();
                _meshes = GetComponentsInChildren<MeshRenderer>(true);
                if (_cg == null && _meshes.Length == 0) {
                    throw new MissingComponentException("Flasher must have CanvasGroup sibling or MeshRenderer children");
                }
            }

            if (_cg != null) {
                _cg.alpha = value;
            }

            if (_meshes != null && _meshes.Length > 0) {
                bool isNull = false;
                foreach (var m in _meshes) {
                    if (m == null) { // check if object's been destroyed by something else
                        isNull = true;
                        break;
                    }
                }
                if (isNull) {
                    _meshes = GetComponentsInChildren<MeshRenderer>(true);
                }

                if (_meshes != null && _meshes.Length > 0) {
                    foreach (var m in _meshes) {
                        // Renderers are only on or off: Mathf.RoundToInt turns 0.5 and below off
                        // and anything above 0.5 on.
                        m.enabled = Mathf.RoundToInt(value) > 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A delay of 0 still takes the delay step in Loop, which sets alpha to 0 before flashing.
    /// </summary>
    public void Flash() {
        Flash(_startFlashTime, _startFlashRate, true, _startFlashRealtime, 0f,
            _startSustainTime, _startReleaseTime);
    }

    public void Flash(float delay) {
        Flash(_startFlashTime, _startFlashRate, true, _startFlashRealtime, delay,
            _startSustainTime, _startReleaseTime);
    }

    public void Flash(float time, float rate, bool sound = true, bool realtime = false, float delayTime = -1,
        float sustainTime = -1, float releaseTime = -1) {
        _time = time;
        _rate = rate;
        _t = 0f;
        _realtime = realtime;
        _delayTime = delayTime;
        _sustainTime = sustainTime;
        _releaseTime = releaseTime;

        if (_flash != null) {
            Coroutiner.StopCoroutine(_flash);
        }

        // An inactive or disabled flasher stores the new settings but starts no run.
        if (gameObject.activeInHierarchy && enabled) {
            _flash = Coroutiner.StartCoroutine(Loop(sound));
        }
    }

    void Start() {
        if (_flashOnStart) {
            var delay = _startDelayTime;
            // With a max delay set, the start delay is random between the two values; for example,
            // 0.5 and 2 gives 0.5 to 2 seconds.
            if(_startMaxDelayTime > 0) {
                delay = UnityEngine.Random.Range(_startDelayTime, _startMaxDelayTime);
            }
            Flash(delay);
        }
    }

    IEnumerator Loop(bool sound) {
        if (_delayTime > -1f) {
            alpha = 0f;
            yield return new WaitForSeconds(_delayTime);
        }

        if (sound) {
            Sound.PlayLocal(_soundOnFlash, transform);
        }

        // _t counts flashes: with time 2 and rate 8 it gains 4 per second, and _t % 1 replays the
        // curve eight times, 0.25 s each.
        while (_t < _rate) {
            alpha = _flashCurve.Evaluate(_t % 1);
            _t += (_realtime ? Time.unscaledDeltaTime : Time.deltaTime) / _time * _rate;

            yield return SL0.Wait.eof;
        }

        // Frame steps overshoot, so _t and alpha are pinned to the end state.
        _t = _rate; // force to max
        alpha = 1;

        if (_sustainTime > -1f && _releaseTime > -1f) {
            // The object cast gives both wait types a common type for the conditional.
            yield return _realtime ? (object)new WaitForSecondsRealtime(_sustainTime) : new WaitForSeconds(_sustainTime);

            float fade = 1f;

            while (fade > 0) {
                // Linear fade from 1: a release of 0.5 s removes 2 per second.
                fade -= (_realtime ? Time.unscaledDeltaTime : Time.deltaTime) / _releaseTime;
                alpha = fade;
                yield return SL0.Wait.eof;
            }

            // The last step can leave fade below 0, so alpha ends at exactly 0.
            alpha = 0;
        }
    }

    /// <summary>
    /// Started through Coroutiner, so it is stopped there.
    /// </summary>
    void OnDestroy() {
        if (_flash != null) {
            Coroutiner.StopCoroutine(_flash);
        }
    }
}
