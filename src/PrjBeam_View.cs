/*
 * Drives a beam weapon as a hitscan projectile that stays alive across shots. OnStartFire arms it,
 * and each Fire refills its hits and scans. OnDie places sparks and stretches the line renderer to
 * the hit point. OnEndFire stops the sparks and fades the line to black, restoring its colours if
 * firing resumes mid-fade.
 */
using UnityEngine;
using TELDANEX;
using strange.extensions.mediation.impl;

public class PrjBeam_View : Projectile_View {

    private ParticleSystem[] _sparks;
    private LineRenderer _trail;
    [SerializeField]
    private float _fadeTime = .1f;
    [SerializeField]
    private Color _startCol, _endCol;
    private bool _startedFiring, _firing;

    private int _maxHits = 1;

    /// <summary>
    /// Any mode other than HITSCAN or SPHERESCAN is rewritten to HITSCAN when read, so Fire only
    /// ever scans.
    /// </summary>
    public override ProjectileMode mode {
        get {
            if(base.mode != ProjectileMode.HITSCAN && base.mode != ProjectileMode.SPHERESCAN) {
                base.mode = ProjectileMode.HITSCAN;
            }
            return base.mode;
        }
    }

    protected override void Awake() {
        base.Awake();
        // Keeps the configured hit count so each Fire can refill _hits after a previous shot used
        // it up.
        _maxHits = _hits;

        _sparks = GetComponentsInChildren<ParticleSystem>();
        if(_sparks == null) { throw new MissingComponentException("PrjBeam must have particle system child"); }
        _trail = GetComponentInChildren<LineRenderer>();
        if(_trail == null) { throw new MissingComponentException("PrjBeam must have line renderer child"); }

        //Disable sparks and trail on start
        for(int i = 0; i < _sparks.Length; i++) {
            var __em = _sparks[i].emission;
            __em.enabled = false;
            // The systems keep playing with emission off, so enabling emission in OnDie shows
            // sparks at once without a restart.
            _sparks[i].Play();
        }
        _trail.enabled = false;
    }

    public void OnStartFire() {
        _startedFiring = true;
        _firing = true;
        // Point 0 is the beam origin in local space; point 1 is set for each hit in OnDie.
        _trail.SetPosition(0, Vector3.zero);
    }

    public void OnEndFire() {
        _firing = false;
        // Unity cannot start a coroutine on an inactive object, so the fade is skipped in that
        // case.
        if(gameObject.activeInHierarchy) {
            StartCoroutine(Fade());
        }
        for(int i = 0; i < _sparks.Length; i++) {
            var __em = _sparks[i].emission;
            __em.enabled = false;
        }
    }

    private System.Collections.IEnumerator Fade() {
        float t = _fadeTime;
        while(t > 0) {
            if(_firing) {
                _trail.SetColors(_startCol, _endCol);
                break;
            }
            // With _fadeTime 0.1 and t at 0.05, both ends sit halfway between black and their
            // firing colours.
            _trail.SetColors(Color.Lerp(Color.black, _startCol, t / _fadeTime), Color.Lerp(Color.black, _endCol, t / _fadeTime));
            t -= Time.deltaTime;
            yield return SL0.Wait.eof;
        }
        _trail.enabled = _firing;
    }

    public override void Fire(ProjectileData data, Vector3 initVel, IModuleWeapon_Mediator weapon, IChassis_Mediator chassis, Collider[] ownerCols = null, DamageCallback dmgCallback = null, PlayerID player = PlayerID.NONE, dShuntCollisionLayer onShuntCollisionLayer = null) {
        _hits = _maxHits;
        base.Fire(data, initVel, weapon, chassis, ownerCols, dmgCallback, player, onShuntCollisionLayer);

        // Only the first Fire after OnStartFire re-enables and recolours the trail.
        if(_startedFiring) {
            _trail.enabled = true;
            _trail.SetColors(_startCol, _endCol);
            _startedFiring = false;
        }

        Hitscan(mode == ProjectileMode.SPHERESCAN);
    }

    protected override void OnDie(Vector3 pos, Vector3 normal, Vector3 reflected) {

        if(_firing) {
            for(int i = 0; i < _sparks.Length; i++) {
                _sparks[i].transform.position = pos;
                _sparks[i].transform.forward = normal;
                var __em = _sparks[i].emission;
                __em.enabled = true;
            }

            _trail.SetPosition(1, transform.InverseTransformPoint(pos));
        }
    }

    public override void Kill() {
        // Only zeroes the remaining hits; the object stays alive for the next Fire.
        _hits = 0;
    }

    protected override void OnStart() {
        SetupCollision();
    }

    protected override void FixedUpdate() { }

}
