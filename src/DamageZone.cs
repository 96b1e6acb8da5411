/*
 * Hurts damageables that touch an environmental hazard, in one of two modes. In loop mode, trigger
 * and collision contacts fill a target list, and the first contact starts a coroutine. That
 * coroutine pushes and damages each distinct listed target every third of a second, and ends once
 * the list is empty or the component is disabled. In one-hit mode the zone deals its full damage
 * once and then disables itself: at Start through an overlap-sphere query when it has no enabled
 * collider, or otherwise on its first FixedUpdate, which also turns the collider off. The zone
 * reports itself as the damager, with no owning player and no stun.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.mediation.impl;

public class DamageZone : View, IDamagerBase, IDamager
{
    public enum DamageZoneType
    {
        LAVA,
        CRYSTAL,
        ACID,
        ELECTRIC
    }

    /// <summary>
    /// Named injection from the context; Start reads its layer mask for the one-hit overlap query,
    /// so in one-hit mode it must be set before Start runs.
    /// </summary>
    [Inject(SWorld.lAUTOAIM_LAYERS)]
    public ISetting<LayerMask> _oneHitLayers { get; set; }
    public string kObjName { get { return "damagezone"; } }
    public DamageZoneType _damageType; 
    [SerializeField]
    private float _radialForce;
    [SerializeField]
    private float _defaultRadius = 15f;
    /// <summary>
    /// Ticks per second of DmgLoop, whose wait is 1 / 3 ≈ 0.33 s; damage divides by the same rate.
    /// </summary>
    private float _loopRate = 3;

    [Header("One hit mode")]
    [SerializeField]
    private bool _oneHit;
    [SerializeField]
    private ExplosionSplashFX _splashFX;
    [SerializeField]
    private Color _splashColor;

    /// <summary>
    /// Only a trigger SphereCollider counts; a solid or other collider falls back to
    /// _defaultRadius. Only Explode reads this, while the one-hit overlap query always uses
    /// _defaultRadius.
    /// </summary>
    private float radius
    {
        get
        {
            SphereCollider myCollider = GetComponent<SphereCollider>();
            if(myCollider != null && myCollider.isTrigger){
                return myCollider.radius;
            }
            return _defaultRadius;
        }
    }
    
    public string kDamageZoneName { get{ return Tools.ToString(_damageType);} }

    /// <summary>
    /// Every enum value has an entry, so the lookup in damage can't miss; a new DamageZoneType
    /// needs an entry here too.
    /// </summary>
    private Dictionary<DamageZoneType, float> _damageDefaults = new Dictionary<DamageZoneType, float>()
    { {DamageZoneType.LAVA, 15 }, {DamageZoneType.CRYSTAL, 15}, {DamageZoneType.ACID, 15}, {DamageZoneType.ELECTRIC, 15}};

    string _entityName;
    /// <summary>
    /// Built on first read and cached, so a later change to _damageType doesn't change the name.
    /// </summary>
    public string entityName { get {
        if(_entityName == null)
        {
            _entityName = LangText.ToCompKey(kObjName, kDamageZoneName);
        }
        return _entityName; } }
    string _weaponName;
    public string weaponName { get {
        if(_weaponName == null)
        {
            _weaponName = LangText.ToCompKey(kObjName, "environment");
        }
        return _weaponName; } }
    public bool chainDamage { get { return false; } }
    public bool envDamage { get { return true; } }
    /// <summary>
    /// In loop mode each tick deals the type's default over _loopRate, e.g. 15 / 3 = 5, so a target
    /// inside for one second takes 15; in one-hit mode the single hit deals the whole 15.
    /// </summary>
    public float damage { get { return _damageDefaults[_damageType] / (_oneHit ? 1 : _loopRate); } }
    public ModuleType moduleType { get { return ModuleType.NONE; } }
    public AmmoType ammoType { get { return AmmoType.NONE; } }
    public float stunChance { get { return 0f; } }
    public float stunTimeMin { get { return 0f; } }
    public float stunTimeMax { get { return 0f; } }

    public void Kill() { }
    public Dictionary<DamageType, float> damageMods { get { return _damageMods; } }
    public PlayerID playerID { get { return PlayerID.NONE; } }
    public int layer { get { return gameObject.layer; } }

    public DamageCallback onDamageOther { get { return null; } }

    private Dictionary<DamageType, float> _damageMods = new Dictionary<DamageType, float>();
    
    private List<IDamageable> _targets = new List<IDamageable>();
    /// <summary>
    /// True while a DmgLoop coroutine runs; it keeps a later contact from starting a second loop,
    /// which would double the hit rate.
    /// </summary>
    private bool _active;
    private void OnTriggerEnter(Collider col)
    {
        IDamageable damageable = col.gameObject.GetInterfaceInParent<IDamageable>();

        if (damageable != null)
        {
            // A damageable with two colliders is listed twice, but is hit once per tick.
            _targets.Add(damageable);

            if (!_active)
            {
                _active = true;
                StartCoroutine(DmgLoop());
            }
        }
    }
    private void OnTriggerExit(Collider col)
    {
        IDamageable damageable = col.gameObject.GetInterfaceInParent<IDamageable>();

        if (damageable != null && _targets.Contains(damageable))
        {
            // List.Remove drops one entry, so a damageable listed once per collider stays a target
            // until each of its colliders has left.
            _targets.Remove(damageable);
        }
    }
    private void OnCollisionEnter(Collision c)
    {
        OnTriggerEnter(c.collider);
    }
    private void OnCollisionExit(Collision c)
    {
        OnTriggerExit(c.collider);
    }

    /// <summary>
    /// Explicit so IDamagerBase reads the GameObject's tag through the base Component.
    /// </summary>
    string IDamagerBase.tag { get { return base.tag; } }
    
    private IEnumerator DmgLoop()
    {
        WaitForSeconds wait = new WaitForSeconds(1 / _loopRate);
        // enabled is checked because a coroutine keeps running after its component is disabled;
        // disabling the zone ends the loop at its next tick.
        while (_targets.Count > 0 && enabled)
        {
            // A target destroyed since the last tick is dropped. The foreach runs over a copy, so
            // a trigger that fires during Damage can change _targets.
            _targets.RemoveAll(t => (t as Object) == null);
            foreach (IDamageable damageable in _targets.Distinct().ToList())
            {
                if(_radialForce > 0)
                {
                    // The push points from the zone centre toward the target, scaled by
                    // _radialForce, and is applied before the damage.
                    damageable.AddForce(_radialForce * (damageable.transform.position - transform.position).normalized, this);
                }
                damageable.Damage(this, transform.position);
            }
            yield return wait;
        }
        // Cleared only after the loop exits, so the next contact starts a fresh loop.
        _active = false;
    }

    private void FixedUpdate()
    {
        // One hit mode
        if (_oneHit)
        {
            // Explode (if applicable)
            if (_splashFX)
            {
                Explode();
            }

            // Pop enabled flag
            enabled = false;
            
            Collider myCollider = GetComponent<Collider>();
            if (myCollider != null) myCollider.enabled = false;   
        }
    }

    protected override void Start()
    {
        base.Start();

        // One hit mode
        if(_oneHit)
        {
            Collider myCollider = GetComponent<Collider>();
            // Without an enabled collider no contacts can arrive, so the single hit comes from one
            // query of the sphere of _defaultRadius.
            if (myCollider == null || !myCollider.enabled)
            {
                // Physics overlap sphere
                Collider[] cols = Physics.OverlapSphere(transform.position, _defaultRadius, _oneHitLayers.val.value);

                // Damage colliders
                if(cols != null)
                {
                    // A damageable with several colliders inside the sphere is hit once per
                    // collider. Here Damage comes before the push, unlike in DmgLoop.
                    foreach(Collider col in cols)
                    {
                        IDamageable damageable = col.gameObject.GetInterfaceInParent<IDamageable>();
                        if (damageable != null)
                        {
                            damageable.Damage(this, transform.position);
                            if (_radialForce > 0f)
                            {
                                damageable.AddForce(_radialForce * (damageable.transform.position - transform.position).normalized, this);
                            }
                        }
                    }
                }

                // Explode (if applicable)
                if (_splashFX)
                {
                    Explode();
                }

                // Pop enabled flag
                enabled = false;
            }
        }
    }

    /// <summary>
    /// Spawns a splash at the zone with a random rotation, sized radius / 1.5: a trigger sphere of
    /// radius 15 gives 10.
    /// </summary>
    private void Explode()
    {
        ExplosionSplashFX fx = Instantiate(_splashFX);
        fx.transform.position = transform.position;
        fx.transform.rotation = UnityEngine.Random.rotation;
        fx.Explode(radius / 1.5f, _splashColor);
    }
}
