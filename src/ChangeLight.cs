/*
 * Swaps a sibling Light between a serialized colour and intensity and the values it had at Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class ChangeLight : MonoBehaviour {
    [SerializeField]
    Color _colour;
    [SerializeField]
    float _intensity;

    Color _initCol;
    float _initInt;
    Light _l;

    void Awake() {
        _l = GetComponent<Light>();
        _initCol = _l.color;
        _initInt = _l.intensity;
    }

    /// <summary>
    /// Change(false) restores the values captured in Awake, so Awake must have run first.
    /// </summary>
    public void Change(bool on) {
        _l.color = on ? _colour : _initCol;
        _l.intensity = on ? _intensity : _initInt;
    }
}
