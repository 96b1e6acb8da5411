/*
 * Fades a sibling CanvasGroup by moving a progress value between 0 and 1 and reading the alpha
 * from a curve. FadeIn and FadeOut set the direction and wake the component. Update steps until a
 * bound is reached and then turns itself off, and a finished fade-out can also deactivate the
 * object.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class CanvasFader : MonoBehaviour {
    [SerializeField]
    AnimationCurve _fade;
    [SerializeField]
    float _timeIn, _timeOut;
    [SerializeField]
    bool _fadeOnStart, _deactivateAfterFadeOut = true;

    float _initAlpha, _t;
    int _dir;
    CanvasGroup _group;

    void Awake() {
        _group = GetComponent<CanvasGroup>();
        _initAlpha = _group.alpha;
    }

    void Start() {
        if (_fadeOnStart) {
            _dir = 1;
        }
    }

    void Update() {
        if (_dir != 0) {
            // Progress moves by frame time over the fade length: with _timeIn 2 and a 0.5 s frame
            // it gains 0.25.
            _t += _dir * (Time.deltaTime / (_dir > 0 ? _timeIn : _timeOut));
            if (_t < 0f || _t > 1f) { _dir = 0; }
            _t = Mathf.Clamp(_t, 0f, 1f);
            _group.alpha = _fade.Evaluate(_t);
            // Reaching 0 ends a fade-out. Reaching 1 only clears the direction, and the next
            // Update then disables the component.
            if (_t == 0) {
                _dir = 0;
                if (_deactivateAfterFadeOut) {
                    gameObject.SetActive(false);
                }
            }
        } else {
            enabled = false;
        }
    }

    public void FadeIn() {
        _dir = 1;
        gameObject.SetActive(true);
        enabled = true;
    }

    public void FadeOut() {
        _dir = -1;
        gameObject.SetActive(true);
        enabled = true;
    }
    
    public void Reset() {
        _dir = 0;
        if (_group != null) {
            _group.alpha = _initAlpha;
        }
    }
}
