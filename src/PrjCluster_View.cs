/*
 * When the carrier projectile dies, this spawns _clusters copies of a prefab projectile just off
 * the impact point. Each copy is sent along the reflected direction with random angular spread,
 * and can be auto-aimed at a random nearby target. The children share the carrier's scaled-down
 * data and are counted as rounds fired for human players.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using TELDANEX;
using System.Collections.Generic;

public class PrjCluster_View : Projectile_View {

    [Header("Cluster")]
    [SerializeField]
    private Projectile_View _clusterPrj;
    [SerializeField]
    private int _clusters = 1;
    [SerializeField]
    private float _clusterAngle = 10;
    [SerializeField]
    private float _clusterDamageFactor = 0.2f;

    [SerializeField]
    private bool _clusterAutoAim = false;
    [SerializeField]
    private float _clusterAaRange = 50f;
    [SerializeField]
    private bool _aaUsePrjRange = false;

    private float _prjRange = -1f;
    protected float clusterAaRange {
        get {
            if(_aaUsePrjRange) {
                // A value of -1 marks the prefab's range as not yet read; the first read caches
                // it.
                if(_prjRange < 0) { _prjRange = _clusterPrj.distance; }
                return _prjRange;
            } else {
                return _clusterAaRange;
            }            
        }
    }

    protected override void OnDie(Vector3 pos, Vector3 normal, Vector3 reflected) {
        base.OnDie(pos, normal, reflected);

        // Moves the spawn point one physics step's travel along the surface normal, off the
        // surface.
        pos += speed * normal * time.fixedDeltaTime;

        // This scaled data object is passed to every child, so damage 100 with factor 0.2 gives
        // each child 20.
        _pData.damage *= _clusterDamageFactor;

        Transform[] targets = null;
        if(_clusterAutoAim) {
            targets = aa.AutoAim(pos, reflected, clusterAaRange, _aaAngle, _chassis == null ? null : _chassis.transform, _colMask, autoaimLayers.val, AutoAimMode.ALL);
        }

        for(int i = 0; i < _clusters; i++) {
            // Random rotation of up to plus or minus _clusterAngle degrees about each axis,
            // applied to the reflected direction.
            Vector3 fwd = Quaternion.Euler(UnityEngine.Random.Range(-_clusterAngle, _clusterAngle), UnityEngine.Random.Range(-_clusterAngle, _clusterAngle), UnityEngine.Random.Range(-_clusterAngle, _clusterAngle)) * reflected;
            if(_clusterAutoAim && targets != null) {
                SpawnProjectile(pos, fwd, targets[UnityEngine.Random.Range(0, targets.Length)]);
            } else {
                SpawnProjectile(pos, fwd);
            }
        }

        if(playerID != PlayerID.AI && playerID != PlayerID.NONE) {
            statsMgr.AddStat(StatName.ROUNDS_FIRED, _clusters, playerID, new Dictionary<StatCat, string>() { { StatCat.WEAPON, weaponName } }, true);
        }
    }

    private void SpawnProjectile(Vector3 pos, Vector3 fwd, Transform target = null) {
        Projectile_View prj = Instantiate(_clusterPrj);
        prj.transform.position = pos;
        prj.transform.forward = fwd;
        
        if(target) {
            prj.AutoAim(target, clusterAaRange);
        }

        prj.isCluster = true;

        if(_target != null) {
            // Children do not detonate on the carrier's target, as resolved by RootMinusOne.
            prj.ignoreForDetonation.Add(_target.transform.RootMinusOne());
        }

        prj.ForceDamagerData(entityName, weaponName);
        prj.Fire(_pData, Vector3.zero, _weapon, _chassis, null, onDamageOther, playerID);
    }
}
