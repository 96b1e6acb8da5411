/*
 * Switches bloom settings between VR and flat view. Stereo drops lens dirt and uses a fixed bloom
 * intensity, while mono restores the intensities the component had at Awake.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[RequireComponent(typeof(SENaturalBloomAndDirtyLens))]
public class BloomSettingsOnVR : ActionOnSwitchVR {
    SENaturalBloomAndDirtyLens _bloomHigh;
    Bloom _bloomLow;

    SENaturalBloomAndDirtyLens bloomHigh {
        get {
            if (_bloomHigh == null) {
                _bloomHigh = GetComponent<SENaturalBloomAndDirtyLens>();
            }
            return _bloomHigh;
        }
    }

    Bloom bloomLow {
        get {
            if (_bloomLow == null) {
                _bloomLow = GetComponent<Bloom>();
            }
            return _bloomLow;
        }
    }

    [SerializeField]
    float _stereoBloom = 0.25f;
    [SerializeField]
    float _monoBloom = 0.03f,
          _monoDirt = 0.5f;

    /// <summary>
    /// Reads the component's own intensities into the mono fields, replacing their serialized
    /// defaults, before base.Awake runs.
    /// </summary>
    protected override void Awake() {
        _monoBloom = bloomHigh.bloomIntensity;
        _monoDirt = bloomHigh.lensDirtIntensity;

        base.Awake();
    }

    protected override void OnSwitchVR(bool stereo) {
        // Example with the defaults: stereo sets dirt to 0 and bloom to 0.25, and mono sets both
        // back to the captured values.
        bloomHigh.lensDirtIntensity = stereo ? 0 : _monoDirt;
        bloomHigh.bloomIntensity = stereo ? _stereoBloom : _monoBloom;
    }
}
