/*
 * A fired projectile that moves itself and detects hits either through rigidbody collisions, an
 * instant ray or sphere scan, or casts swept each physics step between its last and current
 * position. It then applies damage, knockback, bounces, splash damage and hit stats. Fire supplies
 * damage data, owner colliders and inherited velocity, and enables the component. Start then
 * assigns layers and masks and either launches the rigidbody or resolves a scan at once.
 * FixedUpdate handles steering, thrust, owner-collision handling, proximity detonation and the
 * lifetime and distance countdown. Every hit reaches OnHit(Collider, Vector3, Vector3), and death
 * is deferred: Die stores a point, and LateUpdate calls OnDie.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using System.Linq;

/// <summary>
/// Damaged objects receive this instance as the IDamager, so the damage and stun getters below are
/// what they read at the moment of a hit.
/// </summary>
public class Projectile_View : View, IDamager {

	// ===============================================================================
	// variables
	// ===============================================================================

	private static ExplosionSplashFX _esfx;

	/// <summary>
	/// Any value other than FROM_INJECTION is used as the key for an injected ISetting&lt;float&gt;
	/// that gives the speed; FROM_INJECTION takes _forceSpeed instead.
	/// </summary>
	[SerializeField]
	[Header("Velocity")]
	private ProjectileSpeed prjSpeed;
	[SerializeField]
	private float _forceSpeed = -1;
	/// <summary>
	/// A negative value means the speed has not been resolved yet; the speed getter fills it on
	/// first read.
	/// </summary>
	private float _speed = -1;

	/// <summary>
	/// Factor applied to the launch velocity passed to Fire, and only when that velocity points
	/// forward.
	/// </summary>
	[SerializeField]
	private float _inheritVelocity;
	private Vector3 _inheritedVel;

	/// <summary>
	/// Seconds over which the inherited velocity is reduced linearly; FixedUpdate counts it down
	/// and keeps reducing while it is not negative.
	/// </summary>
	[SerializeField]
	private float _inheritedVelocityDecayTime = -1;
	private Vector3 _inheritedVelDecayPerSecond;
	private bool _inheritVel;

	[SerializeField]
	private float _acceleration;
	[SerializeField]
	private ProjectileSpeed _maxSpeed;
	/// <summary>
	/// A negative value means not yet resolved; maxSpeed fills it from the injected setting, or
	/// with 0 when _maxSpeed is IGNORE.
	/// </summary>
	private float __maxSpeed = -1;
	[SerializeField]
	private float _accelerationDelay;
	[SerializeField]
	private float _decelerationDuringDelay;

	/// <summary>
	/// When false, FixedUpdate neither moves the projectile nor accelerates it, and a bounce does
	/// not change its heading.
	/// </summary>
	[SerializeField]
	private bool _thrust = true;

    [SerializeField]
    [Header("Collision")]
    private ProjectileMode _mode;
	/// <summary>
	/// Above zero, FixedUpdate checks an overlap sphere of this radius each step once primed, and
	/// detonates on the first valid collider.
	/// </summary>
	[SerializeField]
	private float _proximityRadius = -1;
    /// <summary>
    /// Stays false during the first FixedUpdate, so proximity detonation can start on the second
    /// step at the earliest.
    /// </summary>
    private bool _isPrimed;
    [SerializeField]
    private bool isSolid;
	[SerializeField]
	private float _lifetime = 3;
	[SerializeField]
	private float _distance = 500;
	/// <summary>
	/// Number of hits before dying. A negative value passes through penetratable layers, and in
	/// Hitscan any value other than 1 takes the multi-hit path.
	/// </summary>
	[SerializeField]
	protected int _hits = 1;
	/// <summary>
	/// Knockback is drawn between _minForce and _maxForce; player shots scale both by
	/// knockbackFactor.
	/// </summary>
	[SerializeField]
	protected float _minForce = 200;
	[SerializeField]
	protected float _maxForce = 500;
	[SerializeField]
	private float _castRadius = .2f;

	/// <summary>
	/// While above zero, owner colliders stay ignored and path casts move owner layers aside; it
	/// drops by the fixed step each tick.
	/// </summary>
	[SerializeField]
	private float _ownerInvulnTime = -1;
	[SerializeField]
	private bool _canHitOwner = true;
	/// <summary>
	/// Transforms compared against RootMinusOne of overlapping colliders; matches never set off
	/// proximity detonation.
	/// </summary>
	[HideInInspector]
	public List<Transform> ignoreForDetonation = new List<Transform>();

	[SerializeField]
	[Header("Bounce")]
	private bool _bounce = false;
	/// <summary>
	/// Remaining bounces; each bounce off a non-damageable scales speed and damage and uses one up.
	/// </summary>
	[SerializeField]
	private int _bounces = 0;
	[SerializeField]
	private float _bounceDmgFactor = .5f;
	[SerializeField]
	private float _bounceSpeedFactor = .75f;
	/// <summary>
	/// When positive, it replaces _proximityRadius after each bounce.
	/// </summary>
	[SerializeField]
	private float _postBounceProxRadius = -1;

	/// <summary>
	/// Set in Fire when data.splash is nonzero; OnDie then calls Splash.
	/// </summary>
	private bool _splash = false;
	[SerializeField]
	[Header("Splash")]
	private bool _splashFX = true;
	[SerializeField]
	private float _splashFXRadiusFactor = 1;
	[SerializeField]
	private Color _splashFXCol = new Color(.5f, 0, 0, .5f);
	[SerializeField]
	private float _splashRadiusMax = 5;
	[SerializeField]
	private float _splashRadiusMin = 1;
	/// <summary>
	/// Together with the three fields after it, this is multiplied by data.splash in Fire.
	/// </summary>
	[SerializeField]
	private float _splashDamageFactor = .5f;
	[SerializeField]
	private float _splashForce = 1000;

	[SerializeField]
	private bool _postBounceAA = false;
	[SerializeField]
	private bool _aaTrack = false;
	[SerializeField]
	private bool _aaAutoTarget = false;
	[SerializeField]
	[Header("Autoaim")]
	private bool _aaLookAtTarget = true;
	/// <summary>
	/// Checks per second in AutoAimLoop; 10 gives a wait of 0.1 s.
	/// </summary>
	[SerializeField]
	private float _aaAIRate = 10;
	[SerializeField]
	private float _aaTrackSmoothTime = 1;
	/// <summary>
	/// Degrees per second cap passed to SmoothDampAngle in Home.
	/// </summary>
	[SerializeField]
	private float _aaTrackRotMaxDPS = 90;
	[SerializeField]
	protected float _aaAngle = 30;
	[SerializeField]
	protected float _aaDefaultRange = -1;
	/// <summary>
	/// A negative value makes aaRange fall back to _aaDefaultRange.
	/// </summary>
	private float _aaRange = -1;
	private bool _autoAim;
	private Transform _aaTarget;
	/// <summary>
	/// Last point where the target was seen; Home steers toward this rather than the target's live
	/// position.
	/// </summary>
	private Vector3 _aaCrumb;
	private Vector3 _aaRotRate = Vector3.zero;
	private bool _aaTargetVisible;
	/// <summary>
	/// Fetched from the injection binder on first use of autoaimLayers.
	/// </summary>
	private ISetting<LayerMask> _autoaimLayers;

	[SerializeField]
	[Header("Sound")]
	[FMODUnity.EventRef]
	private string _hitSound;
	[SerializeField]
	private bool _ricochets;
	/// <summary>
	/// Probability compared against Random.Range(0, 1) after a hit; 0.3 plays the ricochet sound
	/// about three times in ten.
	/// </summary>
	[SerializeField]
	private float _ricochetChance;
	[SerializeField]
	[FMODUnity.EventRef]
	private string _ricochet;

	[SerializeField]
	[Header("Lights")]
	private Light[] _lights;
	/// <summary>
	/// Layer index derived from the injected layer name; Shunt moves owner colliders onto it.
	/// </summary>
	private int _shuntLayer;
	/// <summary>
	/// Static so the static CheckSplash can read it; each injection into any instance overwrites
	/// it.
	/// </summary>
	private static ISetting<string> _shieldTag;
	private ISetting<LightMode> _lightMode;

	[Inject]
	public ITime time { get; set; }
	[Inject]
	public strange.extensions.injector.api.IInjectionBinder injectionBinder { get; set; }

	[Inject]
	public IStatsMgr statsMgr { get; set; }

	[Inject(WorldFactor.ENEMY_KNOCKBACK)]
	public ISetting<float> knockbackFactor { get; set; }

	private Collider __collider;
	protected IModuleWeapon_Mediator _weapon;
	protected IChassis_Mediator _chassis;
	protected IDamageable _target;
	private Collider[] _colsToIgnore;
	private int[] _colsToIgnoreLayers;
	protected LayerMask _colMask;
	protected LayerMask _doubleSidedMask;
	protected LayerMask _splashMask;
	/// <summary>
	/// True applies full damage per hit and divides stun values by _fireRate; false scales all of
	/// them by dT.
	/// </summary>
	private bool _discrete = true;
	private float _fireRate = 1;
	#pragma warning disable 414
	/// <summary>
	/// Scale used for non-discrete damage and stun values; it is set from outside this class.
	/// </summary>
	[HideInInspector]
	public float dT = 1;
	#pragma warning restore 414
	/// <summary>
	/// Position at the end of the previous step. Path casts and the distance budget both measure
	/// from it.
	/// </summary>
	private Vector3 lastPos;

	public bool chainDamage { get { return false; } }
	public bool envDamage { get { return false; } }

	/// <summary>
	/// Resolves lazily. For example, with prjSpeed FROM_INJECTION and _forceSpeed 30, the first
	/// read stores and returns 30.
	/// </summary>
	protected float speed {
		get {
			if (_speed < 0) {
				if (prjSpeed == ProjectileSpeed.FROM_INJECTION
					&& _mode != ProjectileMode.HITSCAN
					&& _forceSpeed < 0
				   ) {
					// A projectile that is not hitscan and has neither an injection key nor a
					// forced speed cannot move, so the first read throws.
					throw new Exception("Projectile must have speed set if not hitscan");
				}
				if (prjSpeed != ProjectileSpeed.FROM_INJECTION) {
					_speed = injectionBinder.GetInstance<ISetting<float>>(prjSpeed).val;
				} else {
					_speed = _forceSpeed;
				}
			}
			return _speed;
		}
		// Clamps to 0. A stored 0 is not negative, so the getter never re-resolves it afterward.
		private set {
			_speed = value;
			if (_speed < 0) _speed = 0;
		}
	}

	protected float maxSpeed {
		get {
			if (__maxSpeed < 0) {
				if (_maxSpeed != ProjectileSpeed.IGNORE) {
					__maxSpeed = injectionBinder.GetInstance<ISetting<float>>(_maxSpeed).val;
				} else {
					__maxSpeed = 0;
				}
			}
			return __maxSpeed;
		}
	}

	public virtual ProjectileMode mode {
		get {
			return _mode;
		}
        protected set {
            _mode = value;
        }
	}

	public bool solid {
		get {
			return isSolid;
		}
	}

	public float lifetime {
		get {
			return _lifetime;
		}
	}

	public float distance {
		get {
			return _distance;
		}
	}

	public float castRadius {
		get {
			return _castRadius;
		}
	}

	private float aaRange {
		get {
			return _aaRange < 0 ? _aaDefaultRange : _aaRange;
		}
		set {
			_aaRange = value;
		}
	}

	protected ISetting<LayerMask> autoaimLayers {
		get {
			if (_autoaimLayers == null) {
				_autoaimLayers = injectionBinder.GetInstance<ISetting<LayerMask>>(SWorld.lAUTOAIM_LAYERS);
			}
			return _autoaimLayers;
		}
	}

	private IAutoAimer _aa { get; set; }
	protected IAutoAimer aa {
		get {
			if (_aa == null)
				_aa = injectionBinder.GetInstance<IAutoAimer>();
			return _aa;
		}
	}

	/// <summary>
	/// Converts the name at injection time; Unity returns -1 for an unknown layer name.
	/// </summary>
	[Inject(SWorld.sSHUNT_LAYER)]
    public ISetting<string> shuntLayer {
        set {
            _shuntLayer = LayerMask.NameToLayer(value.val);
        }
    }
    [Inject(SWorld.sPRJ_TAG)]
	public ISetting<string> prjTag { get; set; }
	[Inject(SWorld.sSHIELD_TAG)]
	public ISetting<string> shieldTag {
		get {
			return _shieldTag;
		}
		set {
			_shieldTag = value;
		}
	}
	[Inject(SWorld.PROJECTILE_LAYERS)]
	public ISetting<ProjectileLayers> layers { get; set; }

	[Inject(SPerf.eLIGHTMODE)]
	public ISetting<LightMode> lightMode {
		get {
			return _lightMode;
		}
		set {
			_lightMode = value;
			OnChangeLightmode(_lightMode.val);
		}
	}
	/// <summary>
	/// Cached on first access because Fire, OnHit and OnDie all read it.
	/// </summary>
	protected Collider _collider {
		get {
			if (__collider == null) {
				__collider = GetComponent<Collider>();
			}
			return __collider;
		}
	}

	public int layer {
		get {
			return gameObject.layer;
		}
	}

	protected Rigidbody _rigidbody {
		get;
		private set;
	}

	/// <summary>
	/// For example, _damage 20 with _discrete false and dT 0.02 gives 0.4 per tick.
	/// </summary>
	public float damage {
		get {
			return _damage * (_discrete ? 1 : dT);
		}
		protected set {
			_damage = value;
		}
	}

	/// <summary>
	/// For example, a chance of 0.5 at a fire rate of 5 gives 0.1 per discrete shot.
	/// </summary>
	public float stunChance {
		get {
			return _stunChance * (_discrete ? 1 / _fireRate : dT);
		}
	}

	public float stunTimeMin {
		get {
			return _stunTimeMin * (_discrete ? 1 / _fireRate : dT);
		}
	}

	public float stunTimeMax {
		get {
			return _stunTimeMax * (_discrete ? 1 / _fireRate : dT);
		}
	}
    #pragma warning disable 414
    [HideInInspector]
	private PlayerID _playerID;
    #pragma warning restore 414
	public PlayerID playerID {
		get {
			return _playerID;
		}
	}
	[HideInInspector]
	public Transform muzzle;

	protected static ExplosionSplashFX esfx {
		get {
			if (_esfx == null) {
				_esfx = Resources.Load("FX/ExplosionSplash", typeof(ExplosionSplashFX)) as ExplosionSplashFX;
			}
			return _esfx;
		}
	}

	public string entityName { get; protected set; }
	public string weaponName { get; protected set; }
	public DamageCallback onDamageOther { get; protected set; }
	public ModuleType moduleType { get; private set; }
	public AmmoType ammoType { get; private set; }
	protected ProjectileData _pData;
	private bool _hasHitDamageable;

	private float _damage;
	private float _stunChance;
	private float _stunTimeMin;
	private float _stunTimeMax;

	private bool _dead = false;
	private bool _dieNextTick = false;
	private Vector3 _posForDeath;
	private Vector3 _nrmForDeath;

	/// <summary>
	/// Shared static dictionary; its two entries are overwritten before each AddStat call rather
	/// than allocated again.
	/// </summary>
	private static Dictionary<StatCat, string> _hitStatsTemp = new Dictionary<StatCat, string>(new StatCatComparer()){{StatCat.WEAPON, string.Empty}, {StatCat.ENEMY, string.Empty}};

	/// <summary>
	/// Cluster projectiles start with a trigger collider, which FixedUpdate turns back to solid
	/// when it primes them.
	/// </summary>
	private bool _isCluster;

	// ===============================================================================
	// engine callbacks
	// ===============================================================================

	protected override void Awake () {
		base.Awake ();

		_rigidbody = GetComponent <Rigidbody>();

		// Disabled until Fire enables it. Unity defers Start until then, so OnStart only sees data
		// after Fire has supplied it.
		enabled = false;
	}

	/// <summary>
	/// Supplies damager names when no weapon is passed to Fire.
	/// </summary>
	public void ForceDamagerData(string entity, string weapon) {
		entityName = entity;
		weaponName = weapon;
	}

	public virtual void Fire (ProjectileData data, Vector3 initVel, IModuleWeapon_Mediator weapon, IChassis_Mediator chassis, Collider[] ownerCols = null, DamageCallback dmgCallback = null, PlayerID player = PlayerID.NONE, dShuntCollisionLayer onShuntCollisionLayer = null) {
		_weapon = weapon;
		// Chassis and names are only taken when a weapon is given; otherwise _chassis stays unset.
		if (_weapon != null) {
			_chassis = chassis;
			entityName = _chassis.entityName;
			weaponName = _weapon.moduleName.ToString();
			moduleType = _weapon.moduleType;
		}
		_playerID = player;
		_onShuntCollisionLayer = onShuntCollisionLayer;
		_damage = data.damage;
		_stunChance = data.stunChance;
		_stunTimeMax = data.stunTimeMax;
		_stunTimeMin = data.stunTimeMin;
		_fireRate = data.fireRate;
		onDamageOther = dmgCallback;
		_pData = data;
		// Each key overwrites ammoType, so it ends as the last key enumerated.
		if (data != null && data.ammoCosts != null) {
			foreach (KeyValuePair<AmmoType, float> kvp in data.ammoCosts) {
				ammoType = kvp.Key;
			}
		}
		enabled = true;

		// Inheritance only happens when the launch velocity has a positive component along
		// forward; otherwise nothing is inherited.
		if (Vector3.Dot(transform.forward, initVel.normalized) > 0) {
			_inheritedVel = _inheritVelocity * initVel;
			// For example, an inherited (0,0,10) with a decay time of 2 loses (0,0,5) per second.
			_inheritedVelDecayPerSecond = _inheritedVel / _inheritedVelocityDecayTime;
			_inheritVel = true;
		} else {
			_inheritedVel = Vector3.zero;
		}

		_discrete = data.isDiscrete;
		_splash = data.splash != 0;

		// For example, a splash of 2 doubles both radii, the damage factor and the force.
		if (_splash) {
			_splashDamageFactor 	*= data.splash;
			_splashRadiusMax 		*= data.splash;
			_splashRadiusMin 		*= data.splash;
			_splashForce 			*= data.splash;
		}

		// Physics ignores owner collisions until FixedUpdate re-enables them. The original layers
		// are saved so Shunt(false) can restore them.
		if (ownerCols != null) {
			_colsToIgnore = ownerCols;
			if (_collider) {
                for (int c = 0; c < _colsToIgnore.Length; c++) {
					Physics.IgnoreCollision(_colsToIgnore[c], _collider);
				}
			}
			_colsToIgnoreLayers = new int[_colsToIgnore.Length];
			for (int c = 0; c < _colsToIgnore.Length; c++) {
				_colsToIgnoreLayers[c] = _colsToIgnore[c].gameObject.layer;
			}
		}
	}

	/// <summary>
	/// The range is stored even when target is null. Tracking only starts when _aaTrack is set.
	/// </summary>
	public void AutoAim(Transform target, float range) {
		aaRange = range;
		if (target != null) {
			_autoAim = true;
			if (_aaLookAtTarget) {
				transform.LookAt(target.position);
			}
			if (_aaTrack) {
				_aaTarget = target.RootMinusOne();
				_aaCrumb = target.position;
				StartCoroutine(AutoAimLoop());
			}
		}
	}

	/// <summary>
	/// Runs until no target is held, checking line of sight at _aaAIRate times per second.
	/// </summary>
	private IEnumerator AutoAimLoop () {
		WaitForSeconds wait = new WaitForSeconds(1 / _aaAIRate);

		while (true) {
			yield return wait;
			// After losing the target, it can search again in all directions when _aaAutoTarget is
			// set.
			if (_aaTarget == null) {
				if (_aaAutoTarget) {
					Transform[] t = aa.AutoAim(transform.position, transform.forward, aaRange, 360, _chassis == null ? null : _chassis.transform, _colMask.value, autoaimLayers.val.value);
					if (t != null && t.Length > 0 && t[0] != null) {
						_aaTarget = t[0];
						if (_aaLookAtTarget) {
							transform.LookAt(_aaTarget);
						}
					}
				}
				if (_rigidbody) {
					_rigidbody.angularVelocity = Vector3.zero;
				}
				if (_aaTarget == null) {
					break;
				}
			}
			RaycastHit hit;
			// The target counts as visible only when the first thing the linecast hits belongs to
			// it; then the crumb moves to that point.
			if (Physics.Linecast(transform.position, _aaTarget.position, out hit, _colMask.value)) {
				if (hit.collider.transform.RootMinusOne() == _aaTarget) {
					_aaTargetVisible = true;
					_aaCrumb = hit.point;
				} else {
					_aaTargetVisible = false;
				}
			} else {
				_aaTargetVisible = false;
			}
		}
	}

	protected void SetupCollision () {
		#region layering
		// AI and unowned shots get enemy layers and masks; any other player ID gets player ones.
		if (playerID == PlayerID.NONE || playerID == PlayerID.AI) {
			if (isSolid) {
				gameObject.layer = LayerMask.NameToLayer(layers.val.enemyPrjSolidLayer);
				_colMask = layers.val.enemyPrjSolidCol;
			} else {
				gameObject.layer = LayerMask.NameToLayer(layers.val.enemyPrjLayer);
				_colMask = layers.val.enemyPrjCol;
			}
			_doubleSidedMask = layers.val.enemyPrjDoubleSidedCol;
			// Splash uses the non-solid collision mask whether the projectile is solid or not.
			_splashMask = layers.val.enemyPrjCol;
		} else {
			if (isSolid) {
				gameObject.layer = LayerMask.NameToLayer(layers.val.playerPrjSolidLayer);
				_colMask = layers.val.playerPrjSolidCol;
			} else {
				gameObject.layer = LayerMask.NameToLayer(layers.val.playerPrjLayer);
				_colMask = layers.val.playerPrjCol;
			}
			_doubleSidedMask = layers.val.playerPrjDoubleSidedCol;
			_splashMask = layers.val.playerPrjCol;
		}
		tag = prjTag.val;
		PostSetupCollision();
		#endregion
	}

	protected virtual void PostSetupCollision() {}

	public bool isCluster {
		get {
			return _isCluster;
		}
		set {
			// While the flag is false, any assignment sets the collider to trigger; once the flag
			// is true it can no longer change.
			if (!_isCluster) {
				_isCluster = value;
				_collider.isTrigger = true;
			}
		}
	}

	protected override void Start() {
		base.Start ();
		OnStart();
	}

	protected virtual void OnStart() {
		SetupCollision ();
		lastPos = transform.position;

		if (_rigidbody && mode == ProjectileMode.RIGID) {
			// The rigid launch adds the inherited velocity to the forward speed in local space.
			_rigidbody.velocity = transform.TransformDirection(0, 0, speed) + _inheritedVel;
		} else if (mode == ProjectileMode.HITSCAN || mode == ProjectileMode.SPHERESCAN) {
			// Scan modes resolve their whole flight here and call Die before the first LateUpdate.
			Hitscan(mode == ProjectileMode.SPHERESCAN);
		}
	}

	protected virtual void FixedUpdate() {
		// Once time or distance runs out, death is queued, and the rest of the step is skipped.
		if (_lifetime <= 0 || _distance <= 0) {
			Die(transform.position, transform.forward);
		} else {

			if (_autoAim && _aaTrack && _aaTarget != null) {
				Home(_aaTarget.position, _aaCrumb, _aaTargetVisible, time.fixedDeltaTime);
			}

			if (_thrust) {
				if (_acceleration > 0) {
					if (_accelerationDelay <= 0) {
						// For example, acceleration 10 with a fixed step of 0.02 adds 0.2 per step
						// until maxSpeed is reached.
						if (speed < maxSpeed) {
							speed += _acceleration * time.fixedDeltaTime;
						} else {
							speed = maxSpeed;
						}
					} else {
						if (_decelerationDuringDelay > 0 && speed > 0) {
							speed -= _decelerationDuringDelay * time.fixedDeltaTime;
						}
						_accelerationDelay -= time.fixedDeltaTime;
					}
				}

				Vector3 v = _inheritedVel + speed * transform.forward;
				if (_rigidbody) {
					_rigidbody.velocity = v;
				} else {
					// Without a rigidbody, the position is moved directly by v times the step.
					Vector3 oldPos = transform.position;
					transform.position += v * time.fixedDeltaTime;
					v = (transform.position - oldPos) / time.fixedDeltaTime;
				}
				if (_inheritVel && _inheritedVelocityDecayTime >= 0) {
					_inheritedVel -= _inheritedVelDecayPerSecond * time.fixedDeltaTime;
					_inheritedVelocityDecayTime -= time.fixedDeltaTime;
				}
			}
			// Around the casts, owner colliders are moved onto the shunt layer and then restored.
			// This keeps the casts from hitting the owner while it cannot be hit.
			if (mode == ProjectileMode.PATHRAY || mode == ProjectileMode.PATHSPHERE) {
                if ((!_canHitOwner) || _ownerInvulnTime > 0) {
                    if (_onShuntCollisionLayer != null) {
                        Shunt();
                    }
                }
				if (mode == ProjectileMode.PATHRAY) {
					PathRay();
				} else {
					PathSphere();
				}
                if ((!_canHitOwner) || _ownerInvulnTime > 0) {
                    if (_onShuntCollisionLayer != null) {
                        Shunt(false);
                    }
                }
			}
			// Runs every step once invulnerability ends and the projectile can hit its owner.
			if (_canHitOwner && _collider != null && _ownerInvulnTime <= 0 && _colsToIgnore != null) {
				for (int c = 0; c < _colsToIgnore.Length; c++) {
					Physics.IgnoreCollision(_colsToIgnore[c], _collider, false);
				}
			}
			if (_proximityRadius > 0 && _isPrimed) {
				Collider[] cols = Physics.OverlapSphere(transform.position, _proximityRadius, layers.val.detonationLayers);
				for (int c = 0; c < cols.Length; c++) {
					Transform rm1 = cols[c].transform.RootMinusOne();
					if (_chassis == null || rm1 != _chassis.transform) {
						RaycastHit h;
						// A collider counts only if it is not ignored and CheckSplash finds line
						// of sight to it; the first one found detonates.
						if (!ignoreForDetonation.Contains(rm1) && CheckSplash(transform.position, cols[c], null, _splashMask, out h)) {
							OnHit(cols[c], transform.position, -transform.forward);
							break;
						}
					}
				}
			}
			_lifetime -= time.fixedDeltaTime;
			// The distance budget falls by the distance actually moved, not by the speed.
			_distance -= Vector3.Distance(transform.position, lastPos);
			_ownerInvulnTime -= time.fixedDeltaTime;
			lastPos = transform.position;
		}
		if (!_isPrimed) {
			_isPrimed = true;
			if (isCluster && _collider && _collider.isTrigger) {
				_collider.isTrigger = false;
			}
		}
	}

	/// <summary>
	/// Turns toward the crumb with SmoothDampAngle, using _aaRotRate as velocity state carried
	/// between calls.
	/// </summary>
	protected virtual void Home (Vector3 target, Vector3 crumb, bool visible, float dT) {
		Vector3 eul = Quaternion.LookRotation(crumb - transform.position, transform.up).eulerAngles;
		transform.eulerAngles = Ext_V3.SmoothDampAngle(transform.eulerAngles,
			eul,
			ref _aaRotRate,
			_aaTrackSmoothTime,
			_aaTrackRotMaxDPS,
			dT
		);
	}

	protected virtual void Hitscan(bool spherecast) {
		// The multi-hit path sorts every cast hit by distance, so damage is applied front to back.
		if (_hits != 1) {
			RaycastHit[] hits = null;
			if (spherecast) {
				hits = Physics.SphereCastAll(transform.position, castRadius, transform.forward, distance, _colMask.value).OrderBy(delegate (RaycastHit h){ return h.distance; }).ToArray();
			} else {
				hits = Physics.RaycastAll(transform.position, transform.forward, distance, _colMask.value).OrderBy(delegate (RaycastHit h){ return h.distance; }).ToArray();
			}
			if (hits.Length > 0) {
				List<Transform> transformsHit = new List<Transform>();
				foreach (RaycastHit h in hits) {
					Transform t = h.collider.transform.RootMinusOne();
					// Each RootMinusOne root is damaged at most once, even when several of its
					// colliders are hit.
					if (!transformsHit.Contains(t)) {
						IDamageable dmg = GetDamageable(h.collider);
						if (dmg != null) {
							dmg.Damage(this, h.point, h.normal, h.collider);
							transformsHit.Add(t);
						}
					}
					// An impact effect is spawned at every hit point, whether or not that object
					// was damaged.
					SpawnOnDestroy impactSpawner = GetComponentInChildren<SpawnOnDestroy>();
					if (impactSpawner) {
						GameObject impact_obj = Instantiate(impactSpawner.clone);
						impact_obj.transform.position = h.point;
						impact_obj.transform.forward = h.normal;
					}
					int hitLayer = 1 << h.collider.gameObject.layer;
					// The scan stops at the first layer that is not penetratable, or at a shield.
					if ((hitLayer & layers.val.penetratableLayers.value) != hitLayer || h.collider.CompareTag(shieldTag.val)) {
						Die(h.point, h.normal);
						break;
					}
				}
			} else {
				// With no hit, the projectile dies at the end of its full range.
				Die(transform.position + transform.forward * distance, transform.forward);
			}
		} else {
			if (spherecast) {
				RaycastHit hit;
				if (Physics.SphereCast(transform.position, castRadius, transform.forward, out hit, distance, _colMask.value)) {
					Debug.DrawLine(transform.position, hit.point, Color.green, .1f);
					OnHit(hit);
					Die(hit.point, hit.normal);
				} else {
					Die(transform.position + transform.forward * distance, transform.forward);
				}
			} else {
				RaycastHit hit;
				if (Physics.Raycast(transform.position, transform.forward, out hit, distance, _colMask.value)) {
					Debug.DrawLine(transform.position, hit.point, Color.green, .1f);
					OnHit(hit);
					Die(hit.point, hit.normal);
				} else {
					Die(transform.position + transform.forward * distance, transform.forward);
				}
			}
		}
	}

	/// <summary>
	/// The forward linecast finds surfaces entered. The backward one, using the double-sided mask,
	/// finds surfaces exited, which a forward query does not report.
	/// </summary>
	protected void PathRay() {
		RaycastHit hitOut;
		RaycastHit hitIn;
		PathCol(
			Physics.Linecast(lastPos, transform.position, out hitOut, _colMask.value),
			Physics.Linecast(transform.position, lastPos, out hitIn, _doubleSidedMask.value),
			ref hitOut,
			ref hitIn
		);
    }

	/// <summary>
	/// Both sphere casts run along the facing axis for the length of the step.
	/// </summary>
	protected void PathSphere() {
        RaycastHit hitOut;
		RaycastHit hitIn;
		PathCol(
			Physics.SphereCast(lastPos, castRadius, transform.forward, out hitOut, Vector3.Distance(lastPos, transform.position), _colMask.value),
			Physics.SphereCast(transform.position, castRadius, -transform.forward, out hitIn, Vector3.Distance(lastPos, transform.position), _doubleSidedMask.value),
			ref hitOut,
			ref hitIn
		);
	}

    protected dShuntCollisionLayer _onShuntCollisionLayer;
    public delegate void dShuntCollisionLayer(bool shunt);
    /// <summary>
    /// With true, it moves each live owner collider onto the shunt layer; with false, it restores
    /// the layers saved in Fire.
    /// </summary>
    private void Shunt(bool shunt = true) {
		if (_colsToIgnore != null) {
			for (int c = 0; c < _colsToIgnore.Length; c++) {
				if (_colsToIgnore[c]) {
					_colsToIgnore[c].gameObject.layer = shunt ? _shuntLayer : _colsToIgnoreLayers[c];
				}
			}
		}
	}

	/// <summary>
	/// With both hits found, e.g. a step of 10, hitOut at 6 and hitIn at 3, the exit lies 7 from
	/// lastPos. Since 6 is no more than 7, hitOut is taken.
	/// </summary>
	private void PathCol(bool hasHitOut, bool hasHitIn, ref RaycastHit hitOut, ref RaycastHit hitIn) {
		if (hasHitOut) {
			if (!hasHitIn) {
				OnHit(hitOut);
			} else {
				// The exit hit (hitIn) is cast backward from the current position with the
				// double-sided mask. Measured from lastPos like the forward cast's, the nearer of
				// the two is the first hit on the path, and OnHit receives it.
				if (hitOut.distance <= Vector3.Distance(lastPos, transform.position) - hitIn.distance) {
					OnHit(hitOut);
				} else {
					OnHit(hitIn);
				}
			}
		} else {
			if (hasHitIn) {
				OnHit(hitIn);
			}
		}
	}


	// ========================================================================
	// collisions
	// ========================================================================

	private void OnCollisionEnter (Collision col) {
		OnHit(col);
	}

	/// <summary>
	/// With no contacts, the hit is reported at the origin with a forward normal.
	/// </summary>
	protected void OnHit(Collision col) {
		if (col.contacts != null && col.contacts.Length > 0) {
			OnHit(col.collider, col.contacts[0].point, col.contacts[0].normal);
		} else {
			OnHit(col.collider, Vector3.zero, Vector3.forward);
		}
	}

	protected void OnHit(RaycastHit hit) {
		OnHit(hit.collider, hit.point, hit.normal);
	}

	protected void OnHit(Collider col, Vector3 pos, Vector3 normal) {
		// Colliders on this projectile's own layer are ignored, so shots of the same kind do not
		// collide.
		if (col.gameObject.layer == layer) {
			return;
		}

		Sound.PlayOneShot(_hitSound, transform.position);

		// Shields stop the projectile without taking damage.
		if (col.CompareTag(shieldTag.val)) {
			Die(pos, normal);
			return;
		} else if (col.CompareTag(prjTag.val)) {
			_hits--;
			Projectile_View prj = col.gameObject.GetComponent<Projectile_View>();
			prj.Kill();
		}

		_target = GetDamageable(col);
		if (_target != null) {
			_target.Damage (this, pos, normal, col);
			// Only the first damageable hit adds a stat, and only for player-owned shots.
			if (!_hasHitDamageable) {
				if (playerID != PlayerID.AI && playerID != PlayerID.NONE) {
					_hitStatsTemp[StatCat.WEAPON] = weaponName;
					_hitStatsTemp[StatCat.ENEMY] = _target.entityName;
					statsMgr.AddStat(StatName.ROUNDS_HIT, 1, playerID, _hitStatsTemp);
				}
				_hasHitDamageable = true;
			}

			Rigidbody r = _target.transform.gameObject.GetComponentInParent<Rigidbody>();
			if (r) {
				float f = playerID == PlayerID.AI || playerID == PlayerID.NONE ? 1 : knockbackFactor.val;
				// Pushes against the surface normal, that is, into the target.
				r.AddForce(-UnityEngine.Random.Range(_minForce * f, _maxForce * f) * normal);
			}
		} else {
			// Only non-damageables cause a bounce; damageables fall through to the death checks
			// below.
			if (_bounce && _bounces > 0) {
				_bounces--;
				if (_postBounceProxRadius > 0) {
					_proximityRadius = _postBounceProxRadius;
				}

				Sound.PlayOneShot(_ricochet, transform.position);

				if (_thrust) {
					Transform target = null;
					if (_postBounceAA) {
						Transform[] targets = aa.AutoAim(transform.position, normal, aaRange, _aaAngle, _chassis == null ? null : _chassis.transform, _colMask.value, autoaimLayers.val.value, AutoAimer.AutoAimMode.SHALLOWEST);
						if (targets != null && targets.Length > 0 && targets[0] != null) {
							target = targets[0];
						}
					}
				
					// The projectile reflects off the surface unless post-bounce auto-aim found a
					// target; in that case it can turn to face the target instead.
					if (!_postBounceAA || target == null) {
						transform.forward = Reflect(transform.forward, normal);
					} else {
						if (target) {
							if (_aaLookAtTarget) {
								transform.LookAt(target.position);
							}
							_aaTarget = target;
						}
					}
				}

				if (_rigidbody && mode == ProjectileMode.RIGID) {
					_rigidbody.velocity *= _bounceSpeedFactor;
					if (_thrust) {
						_rigidbody.velocity = Reflect(_rigidbody.velocity, normal);
					}
				}

				// For example, speed 40 becomes 30 and damage 20 becomes 10 with the default
				// factors.
				speed			*= _bounceSpeedFactor;
				_damage 		*= _bounceDmgFactor;
				// A bounce is not a hit: the hits are counted from the next one on.
				return;
			}
		}

		// When _hits is 1, it drops to 0 and the projectile dies. When _hits starts at 0, it drops
		// to -1 and the projectile also dies.
		if (!_bounce || _bounces <= 0) {
			if (_hits >= 0) {
				_hits--;
				if (_hits <= 0) {
					Die(pos, Vector3.Lerp (normal, -transform.forward, .5f));
				}
			} else {
				// With a negative hit count, the projectile dies at non-penetratable layers and
				// passes through the rest, leaving an impact effect.
				int hitLayer = 1 << col.gameObject.layer;
				if ((hitLayer & layers.val.penetratableLayers.value) != hitLayer) {
					Die(pos, Vector3.Lerp (normal, -transform.forward, .5f));
				} else {
					SpawnOnDestroy impactSpawner = GetComponentInChildren<SpawnOnDestroy>();
					if (impactSpawner) {
						GameObject impact_obj = Instantiate(impactSpawner.clone);
						impact_obj.transform.position = pos;
						impact_obj.transform.forward = normal;
					}
				}
			}
			if (_ricochets) {
				if (UnityEngine.Random.Range(0f, 1f) <= _ricochetChance) {
					Sound.PlayOneShot(_ricochet, transform.position);
				}
			}
		} else {
			// Bounces remain, but a damageable was hit, so the projectile dies there.
			if (_target != null) {
				Die(pos, Vector3.Lerp (normal, -transform.forward, .5f));
			}
		}
	}

	/// <summary>
	/// Mirrors v across the plane with normal n, which must be unit length. For example, (1,-1,0)
	/// with n (0,1,0) gives (1,1,0).
	/// </summary>
	protected Vector3 Reflect (Vector3 v, Vector3 n) {
		return v - 2 * n * Vector3.Dot(v, n);
	}

	public virtual void Kill () {
		if (!_dead) {
			Die(transform.position, transform.forward);
		}
	}

	/* The antepenultimate step in the death of a projectile.
	 * Sets the flag that we're dead, then sets the details of where we're dead.
	 * Later, in LateUpdate, we call OnDie
	 */
	public void Die (Vector3 pos, Vector3 normal) {
		// Until OnDie runs, later calls overwrite the stored point, so the last call in a frame
		// wins.
		if (!_dead) {
			_dieNextTick = true;
			_posForDeath = pos;
			_nrmForDeath = normal;
		}
	}

	private void LateUpdate() {
		if (_dieNextTick) {
			// The reflected direction is passed to subclasses that override OnDie.
			OnDie(_posForDeath, _nrmForDeath, Reflect(transform.forward, _nrmForDeath));
		}
	}

	/* The penultimate step in the death of a projectile.
	 * Handles all the fun bits like exploding and such.
	 */
	protected virtual void OnDie (Vector3 pos, Vector3 normal, Vector3 reflected) {
		// _dead is set first, so later Die or Kill calls do nothing. The object is then placed at
		// the hit and faces into the surface.
		_dead = true;

		transform.position = pos;
		transform.forward = -normal;

		PersistFX();
		if (_splash) {
			Splash(pos, normal, transform, _collider, this, _splashRadiusMax, _splashRadiusMin, _splashDamageFactor, _splashMask, _splashForce, _splashFX, _splashFXRadiusFactor, _splashFXCol);
		}

		Destroy(gameObject);
	}

	public void PersistFX() {
		// Child effects are told to persist before the object is destroyed.
		PersistentFX[] pfx = GetComponentsInChildren<PersistentFX>();
		for (int c = 0; c < pfx.Length; c++) {
			pfx[c].Persist();
		}
	}

	/// <summary>
	/// Static so other damagers can reuse it. Colliders are gathered around centre, while damage
	/// falloff is measured from pos.
	/// </summary>
	public static void Splash(Vector3 pos, Vector3 normal, Transform centre, Collider ownerCol, IDamager damager, float maxRad, float minRad, float dmgFactor, int layers, float force, bool fx, float fxRadFactor, Color fxCol) {
		Collider[] cols = Physics.OverlapSphere(centre.position, maxRad, layers);
		for (int c = 0; c < cols.Length; c++) {
			if (cols[c] != ownerCol) {
				RaycastHit rh;
				// The line-of-sight check starts from pos offset along the normal, off the
				// surface.
				Vector3 org = pos + normal;
				if (CheckSplash(org, cols[c], ownerCol, layers, out rh)) {
					IDamageable d = GetDamageable(cols[c]);
					if (d != null) {
						// For example, with maxRad 5, minRad 1, factor 0.5 and distance 3, the
						// lerp position is 0.5, giving 0.25. Within minRad the clamped lerp gives
						// the full factor.
						d.Damage(damager, Mathf.Lerp(dmgFactor, 0, (Vector3.Distance(pos, rh.collider != null ? rh.point : cols[c].bounds.ClosestPoint(pos)) - minRad) / (maxRad - minRad)), pos, cols[c]);
					}
					Rigidbody r = cols[c].gameObject.GetComponentInParent<Rigidbody>();
					if (r != null) {
						r.AddExplosionForce(force, pos, maxRad);
					}
				}
			}
		}
		if (fx) {
			// The effect size averages the radii, e.g. (5 + 1) / 2 times a factor of 1 gives 3.
			GameObject.Instantiate(esfx.gameObject, centre.position, UnityEngine.Random.rotation).GetComponent<ExplosionSplashFX>().Explode(fxRadFactor * (maxRad + minRad) / 2, fxCol);
		}
	}

	private static bool CheckSplash (Vector3 origin, Collider tgt, Collider ownr, int lyrs, out RaycastHit rh) {
		// Only the owner collider or a shield blocks. Any other blocker, or the target itself,
		// still passes the check.
		bool blocked = Physics.Linecast(origin, tgt.transform.position, out rh, lyrs);
		return !blocked || rh.collider == tgt || (rh.collider != ownr && !rh.collider.CompareTag(_shieldTag.val));
	}

	protected static IDamageable GetDamageable (Collider c) {
		// Searches the collider's object and its parents for a damageable.
		return c.gameObject.GetInterfaceInParent<IDamageable>();
	}

	// ===============================================================================
	// settings callbacks
	// ===============================================================================

	private void OnChangeLightmode (LightMode lm) {
		// Lights stay on only in LightMode.FULL.
		for (int c = 0; c < _lights.Length; c++) {
			_lights[c].enabled = lm == LightMode.FULL;
		}
	}

	// ===============================================================================
	// IDamager
	// ===============================================================================

	string IDamagerBase.tag { get { return tag; } }
}
