/*
 * Makes a travelling pulse's particle trail swell and shrink as it flies, with the trail's start
 * size driven by distance from the launch point.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using TELDANEX;
using Behave.Runtime;

public class PrjShockpulse : Projectile_View {

    private float startSize {
        get {
            //Gives an oscillatory start size for the particle system between maximum and minimum size
            float __s = (Vector3.Distance(transform.position, _initPos) + _initPhase) * _oscPerMetre;
            // This is a triangle wave over one cycle: with _oscPerMetre 0.2 and phase 0, 2.5 m
            // travelled gives _maxSize and 5 m returns to _minSize.
            __s %= 1;
            if(__s < 0.5f) {
                return Mathf.Lerp(_minSize, _maxSize, (__s) / 0.5f);
            } else {
                return Mathf.Lerp(_maxSize, _minSize, (__s - 0.5f) / 0.5f);
            }
        }
    }

    private Vector3 _initPos;
    private float _initPhase;

    [SerializeField]
    private ParticleSystem _shockTrail;

    [Header("Particle Oscillation")]
    [SerializeField]
    private float _minSize = 0.5f;
    [SerializeField]
    private float _maxSize = 2f, _oscPerMetre = 0.2f;

    protected override void PostSetupCollision() {
        base.PostSetupCollision();
        _initPos = transform.position;
        // The random phase keeps separate pulses out of step with each other.
        _initPhase = UnityEngine.Random.Range(0f, 1f);
    }

    void Update() {
        // Size is set every frame and every physics step, so it tracks the current position in
        // both loops.
        _shockTrail.startSize = startSize;
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
        _shockTrail.startSize = startSize;
    }
}
