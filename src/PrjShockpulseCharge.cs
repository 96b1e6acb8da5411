/*
 * Expands a damaging sphere from the projectile's position each physics step until its radius
 * passes the projectile's range, then calls Die. Each damageable inside the sphere and in line of
 * sight is damaged once. Damage, push and random torque are full inside the shoulder fraction and
 * fall to zero at the edge. Force and torque scale with charge, and a visual effect grows with the
 * radius and fades its tint toward black past the shoulder.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using TELDANEX;
using System.Collections.Generic;

public class PrjShockpulseCharge : Projectile_View {

    [Header("Shockwave")]
    private float _radius;

    [SerializeField]
    private GameObject _shockEffect;
    private Vector3 _initFxScale;
    private Dictionary<Material, Color> _matCols;

    [SerializeField]
    private float _shockForceMin = 100, _shockForceMax = 500,
        _shockTorqueMin = 100, _shockTorqueMax = 500;

    /// <summary>
    /// A value of -1 marks these as not yet derived from the charge factor; each is computed once,
    /// on first use.
    /// </summary>
    private float _shockForce = -1, _shockTorque = -1;

    [SerializeField]
    private float _shoulderRadiusFactor = 0.5f;
    private Color _endCol = Color.black;

    private float shockForce {
        get {
            if(_shockForce < 0) { _shockForce = Mathf.Lerp(_shockForceMin, _shockForceMax, _pData.chargeFactor); }
            return _shockForce;
        }
    }
    private float shockTorque {
        get {
            if(_shockTorque < 0) { _shockTorque = Mathf.Lerp(_shockTorqueMin, _shockTorqueMax, _pData.chargeFactor); }
            return _shockTorque;
        }
    }

    private Dictionary<Material, Color> matCols {
        get {
            if(_matCols == null) {
                _matCols = new Dictionary<Material, Color>();
                Renderer[] __rs = _shockEffect.GetComponentsInChildren<Renderer>();
                foreach(Renderer __r in __rs) {
                    foreach(Material __m in __r.materials) {
                        // Renderer.materials returns per-renderer instances, which OnDestroy
                        // destroys; their original tints are kept as the fade's starting colours.
                        _matCols.Add(__m, __m.GetColor("_TintColor"));
                    }
                }
            }
            return _matCols;
        }
    }

    private List<IDamageable> _alreadyHit = new List<IDamageable>();

    protected override void Awake() {
        base.Awake();
        _initFxScale = _shockEffect.transform.localScale;
    }

    void Update() {
        float __drops = (_radius + (speed * Time.deltaTime)) / distance;
        if(__drops > _shoulderRadiusFactor) {
            foreach(KeyValuePair<Material, Color> __kv in matCols) {
                // The fade amount is the radius fraction minus the shoulder factor, so 0.8 of
                // range with factor 0.5 gives 0.3 of the way to black.
                __kv.Key.SetColor("_TintColor", Color.Lerp(__kv.Value, _endCol, __drops - ((distance * _shoulderRadiusFactor) / distance)));
            }
        }

        _shockEffect.transform.localScale = _initFxScale * _radius;
    }

    protected override void FixedUpdate() {
        _radius += speed * Time.fixedDeltaTime;

        if(_radius > distance) {
            Die(transform.position, transform.forward);
        }
        Collider[] __hits = Physics.OverlapSphere(this.transform.position, _radius, _colMask.value);
        foreach(Collider __h in __hits) {

            //Don't knock back your own parent
            if(__h.transform.RootMinusOne().Equals(_chassis == null ? null : _chassis.transform)) {
                continue;
            }

            //Only hit each victim once
            IDamageable __d = GetDamageable(__h);
            // Colliders with no damageable are not recorded, so they are rechecked every step.
            if(__d != null) {
                if(_alreadyHit.Contains(__d)) {
                    continue;
                } else {
                    _alreadyHit.Add(__d);
                }
            }
            
            //Only hit stuff in line of sight
            int __noInteractLayers = ~layers.val.penetratableLayers.value;
            // Anything not on a penetrable layer blocks the line from the centre to the collider.
            if(Physics.Linecast(transform.position, __h.transform.position, __noInteractLayers)) {
                continue;
            }

            if(__d != null) {
                //Scale damage by distance from centre
                float __drop = (Vector3.Distance(transform.position, __h.transform.position) / distance);
                // Lerp clamps, so hits inside the shoulder take full damage; with factor 0.5, a
                // hit at 0.75 of range gets 0.5.
                __drop = Mathf.Lerp(1, 0, (__drop - _shoulderRadiusFactor) / (1 - _shoulderRadiusFactor));
                __d.Damage(this, __drop, __h.transform.position, __h);

                //Scale force and torque by distance from edge
                Rigidbody __rb = __h.gameObject.GetComponentInParent<Rigidbody>();
                // Push and torque apply only to hit damageables, using the same falloff.
                if(__rb != null) {
                    __rb.AddForce(shockForce * __drop * (__h.transform.position - transform.position).normalized);
                    float __t = shockTorque * __drop;
                    // The torque has a random axis, with its magnitude capped at the scaled
                    // torque.
                    __rb.AddTorque(Vector3.ClampMagnitude(new Vector3(UnityEngine.Random.Range(-__t, __t), UnityEngine.Random.Range(-__t, __t), UnityEngine.Random.Range(-__t, __t)), __t));
                }
            }
        }

    }

    protected override void OnDestroy() {
        base.OnDestroy();
        //Clean up runtime materials
        if(_matCols == null) {
            // Nothing was instanced if the tint fade never ran.
            return;
        }
        foreach(KeyValuePair<Material, Color> __kv in _matCols) {
            Destroy(__kv.Key);
        }
    }
}
