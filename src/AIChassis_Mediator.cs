/*
 * Turns a behaviour tree's decisions into chassis input: actions store desired thrust, rotation,
 * fire and boost through the setters, and Update sends those stored states again every frame as
 * signals on the input reader named PlayerID.AI. The sensing calls cast from the mob's own
 * transform and leave their results in properties that the tree reads later. All Damage overloads
 * end in one that takes the new health from a DamageEvent and, at zero health, notifies the room
 * before destroying the GameObject. OnRegister must run before any hit, and OnRemove takes back
 * the fire listeners and the mob's shake share.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

/// <summary>
/// A mob's chassis as its behaviour tree drives it (IAIInterface). Every frame, unless stunned, it
/// sends the thrust, rotation, fire and boost states that the actions set through its own AI input
/// reader, as a player's input would be sent. It keeps what it sees of the players and hears when
/// they fire. It starts with its view's full health; hits take it and are kept for its tree, and at
/// none it dies: it stops, its room hears it, and it goes. As a chassis it keeps the room it is in.
/// </summary>
public class AIChassis_Mediator : Mediator, IAIInterface, IChassis_Mediator, IDamageable {
    [Inject]
    public AIChassis_View view { get; set; }
    [Inject]
    public IAIChassis_Model model { get; set; }
    [Inject(PlayerID.AI)]
    public IInputReader input { get; set; }
    [Inject]
    public ISetting<Dictionary<PlayerID, IPlayer_Mediator>> players { get; set; }
    [Inject]
    public IInput_Model playerInputs { get; set; }

    /// <summary>
    /// Forward plus four directions tilted 45 degrees toward up, down, left and right, each
    /// normalized to unit length and local to the mob.
    /// </summary>
    private static readonly Vector3[] FRONT = { Vector3.forward, (Vector3.forward + Vector3.up).normalized, (Vector3.forward + Vector3.down).normalized, (Vector3.forward + Vector3.left).normalized, (Vector3.forward + Vector3.right).normalized };
    private static readonly Vector3[] BACK = { Vector3.back, (Vector3.back + Vector3.up).normalized, (Vector3.back + Vector3.down).normalized, (Vector3.back + Vector3.left).normalized, (Vector3.back + Vector3.right).normalized };
    private static readonly Vector3[] SIDES = { Vector3.up, Vector3.down, Vector3.left, Vector3.right };

    /// <summary>
    /// x is pitch, y is yaw and z is roll when Update sends it; unlike thrust, it is sent
    /// unclamped.
    /// </summary>
    private Vector3 _rotateState;
    private bool _firing;
    private bool _boosting;
    /// <summary>
    /// While set, Update sends nothing; the stored states are kept and resume when it clears.
    /// </summary>
    private bool _stunned;
    /// <summary>
    /// This mob's part of every ScreenJam's intensityOffset, kept so that the next amount replaces
    /// it instead of stacking on it.
    /// </summary>
    private float _persistentShake;
    /// <summary>
    /// Null until EnterRoom; a mob that dies with no room only destroys itself.
    /// </summary>
    private Room _room;

    public Rigidbody rb { get { return view.GetComponent<Rigidbody>(); } }
    public Transform hullMesh { get { return view.hullMesh; } }
    public Transform weaponMesh { get { return view.weaponMesh; } }
    public Transform specialMesh { get { return view.specialMesh; } }

    public List<IAIInterface> swarm { get; } = new List<IAIInterface>();
    /// <summary>
    /// Gets one entry per accepted hit, and this class only appends, so a reader must remember how
    /// many entries it has already handled.
    /// </summary>
    public List<DamageEvent> hits { get; } = new List<DamageEvent>();
    public float health { get { return model.health; } }
    public float maxHealth { get { return model.maxHealth; } }
    /// <summary>
    /// Damage sets this at zero health, or it is set from outside; either way, Update and Damage
    /// then do nothing.
    /// </summary>
    public bool isDead { get; set; }
    public bool hasDestructed { get; private set; }
    public bool invincible { get; set; }
    public bool isAlert { get; set; }
    public bool soundEnabled { get; set; } = true;
    public bool friendWasHitByPlayer { get; set; }
    /// <summary>
    /// Only player damagers set this; AI and NONE hits leave the previous value.
    /// </summary>
    public PlayerID lastPlayerHitBy { get; set; }
    public float reactorSpinRate { get; set; }

    /// <summary>
    /// These three hold the nearest player seen by the last successful PollSeePlayer; a poll that
    /// sees no one leaves them unchanged, so they can be stale.
    /// </summary>
    public Vector3 playerPos { get; private set; }
    public Vector3 playerFwd { get; private set; }
    public Vector3 playerVel { get; private set; }
    /// <summary>
    /// Negative infinity means never, so Time.time minus it is infinite and any time-since-fired
    /// test reads as long ago.
    /// </summary>
    public float lastTimePlayerFired1 { get; private set; } = float.NegativeInfinity;
    public float lastTimePlayerFired2 { get; private set; } = float.NegativeInfinity;
    /// <summary>
    /// Stored as given; Update clamps each axis to -1..1, so a state of (2, 0, -3) is sent as (1,
    /// 0, -1).
    /// </summary>
    public Vector3 thrustState { get; private set; }

    /// <summary>
    /// Drops Unity's "(Clone)" suffix, so an instance named "X(Clone)" reports "X".
    /// </summary>
    public string entityName { get { return name.Replace("(Clone)", string.Empty); } }
    public PlayerID playerID { get { return PlayerID.AI; } }

    public override void OnRegister() {
        // Health starts full from the view, and Damage reads model.health, so this must happen
        // before the first hit.
        model.maxHealth = model.health = view.maxHealth;
        foreach (IInputReader reader in playerInputs.readers) {
            reader.onFire1.AddListener(OnPlayerFire1);
            reader.onFire2.AddListener(OnPlayerFire2);
        }
    }

    public override void OnRemove() {
        hasDestructed = true;
        foreach (IInputReader reader in playerInputs.readers) {
            reader.onFire1.RemoveListener(OnPlayerFire1);
            reader.onFire2.RemoveListener(OnPlayerFire2);
        }
        // An amount of 0 removes exactly what this mob added: if its share was 0.3, each
        // ScreenJam's offset drops by 0.3.
        AddPersistentShake(PlayerID.NONE, 0f, ShakeType.WORLD);
    }

    private void OnPlayerFire1(InputEvent e) {
        lastTimePlayerFired1 = Time.time;
    }

    private void OnPlayerFire2(InputEvent e) {
        lastTimePlayerFired2 = Time.time;
    }

    private void Update() {
        // No signals go out while stunned or dead, not even zero thrust.
        if (_stunned || isDead) {
            return;
        }
        float dT = Time.deltaTime;
        input.onThrust.Dispatch(new InputThrust { x = Mathf.Clamp(thrustState.x, -1f, 1f), y = Mathf.Clamp(thrustState.y, -1f, 1f), z = Mathf.Clamp(thrustState.z, -1f, 1f), dT = dT });
        input.onRotate.Dispatch(new InputRotate { pitch = _rotateState.x, yaw = _rotateState.y, roll = _rotateState.z, dT = dT });
        // Closes the frame's axis inputs; fire and boost are sent after it.
        input.onEndInputs.Dispatch();
        // ON is sent every frame while the flag holds; clearing the flag only stops the signals,
        // and no OFF is sent. Boost works the same way.
        if (_firing) {
            input.onFire1.Dispatch(new InputEvent { state = InputState.ON, dT = dT });
        }
        if (_boosting) {
            input.onBoost.Dispatch(new InputEvent { state = InputState.ON, dT = dT });
        }
    }

    public void SetThrustState(Vector3 thrust) {
        thrustState = thrust;
    }

    public void RotateState(Vector3 rotate) {
        _rotateState = rotate;
    }

    public void Fire1State(bool firing) {
        _firing = firing;
    }

    public void BoostState(bool boosting) {
        _boosting = boosting;
    }

    public void OnStunned(bool stunned) {
        _stunned = stunned;
    }

    /// <summary>
    /// On, the effect shows and its telegraph fires.
    /// </summary>
    public void PreFireFX(bool on) {
        if (view.preFireFX != null) {
            view.preFireFX.SetActive(on);
            MobTelegraphFX telegraph = view.preFireFX.GetComponentInChildren<MobTelegraphFX>();
            // Turning off only hides the object; the telegraph fires only when turning on, and
            // only if one is found among the children.
            if (on && telegraph != null) {
                telegraph.Fire(true);
            }
        }
    }

    public void Damage(IDamager damager, Vector3 point, Collider col = null) { Damage(damager, 1f, point, col); }
    public void Damage(IDamager damager, Vector3 point, Vector3 normal, Collider col = null) { Damage(damager, 1f, point, col); }
    public void Damage(IDamager damager, float splashFactor, Vector3 point, Vector3 normal, Collider col = null) { Damage(damager, splashFactor, point, col); }

    /// <summary>
    /// A dead or invincible mob takes no hits; a player's hit is remembered as the last.
    /// </summary>
    public void Damage(IDamager damager, float splashFactor, Vector3 point, Collider col = null) {
        if (isDead || invincible) {
            return;
        }
        // The event works out the new health from the damager, the splash and the current health,
        // and the model takes that result.
        DamageEvent hit = DamageEvent.Of(damager, splashFactor, this, PlayerID.AI, point, model.health, model.maxHealth);
        model.health = hit.newHealth;
        hits.Add(hit);
        if (damager.playerID != PlayerID.NONE && damager.playerID != PlayerID.AI) {
            lastPlayerHitBy = damager.playerID;
        }
        if (model.health <= 0f) {
            // isDead is set before the room call and Destroy, so a hit that arrives during them
            // returns at the first check.
            isDead = true;
            if (_room != null) {
                _room.OnMobDie(this);
            }
            // Unity destroys the object at the end of the frame; until then, isDead keeps Update
            // and Damage inert.
            Destroy(gameObject);
        }
    }

    public void AddForce(Vector3 force, IDamager damager) {
        rb.AddForce(force);
    }

    public void EnterRoom(Room room) {
        _room = room;
    }

    // A mob has no perks or regen.
    public void SetFactor(ModuleFactor type, float val, float duration) { }
    public void SetFactor(WorldFactor type, float val, bool add, float duration) { }
    public void ModAllAmmoRegen(float delayAdd, float rateFactor, float limitFracAdd) { }
    public void ModAmmoRegen(AmmoType ammoType, float delayAdd, float rateFactor, float limitFracAdd) { }
    public void ModHealthRegen(float delayAdd, float rateFactor, float limitFracAdd) { }

    /// <summary>
    /// DOWN_ONLY casts 1 ray, FRONT 5, BACK 5 and ALL 14 (front, back and the four sides, but not
    /// the down ray); any other density returns an empty list.
    /// </summary>
    public List<RaycastHit> PollProximitySensor(SensorDensity density, float distance) {
        List<Vector3> dirs = new List<Vector3>();
        if (density == SensorDensity.DOWN_ONLY) {
            dirs.Add(Vector3.down);
        }
        if (density == SensorDensity.FRONT || density == SensorDensity.ALL) {
            dirs.AddRange(FRONT);
        }
        if (density == SensorDensity.BACK || density == SensorDensity.ALL) {
            dirs.AddRange(BACK);
        }
        if (density == SensorDensity.ALL) {
            dirs.AddRange(SIDES);
        }
        List<RaycastHit> hitsFound = new List<RaycastHit>();
        foreach (Vector3 d in dirs) {
            RaycastHit hit;
            // Each local direction is turned by the mob's rotation, and a ray keeps only its first
            // hit within distance, so the list holds at most one hit per ray.
            if (Physics.Raycast(transform.position, transform.TransformDirection(d), out hit, distance, SUBGEN2.collisionLayers)) {
                hitsFound.Add(hit);
            }
        }
        return hitsFound;
    }

    /// <summary>
    /// cone is a threshold on the dot product of forward and the direction to the player; a player
    /// closer than coneRange is seen outside the cone.
    /// </summary>
    public void PollSeePlayer(float range, float cone, float coneRange) {
        float nearest = float.MaxValue;
        foreach (IPlayer_Mediator p in players.val.Values) {
            Transform t = ((Component)p).transform;
            Vector3 to = t.position - transform.position;
            float dist = to.magnitude;
            // A player is skipped when beyond range, no nearer than the best so far (so ties keep
            // the first), outside the cone when farther than coneRange, or blocked. With range 50,
            // coneRange 10 and cone 0.5, a player 8 away behind the mob is seen, but one 20 away
            // at a right angle (dot 0) is not.
            if (dist > range || dist >= nearest || (dist > coneRange && Vector3.Dot(transform.forward, to.normalized) < cone)
                || Physics.Linecast(transform.position, t.position, SUBGEN2.collisionLayers)) {
                continue;
            }
            nearest = dist;
            Rigidbody body = t.GetComponent<Rigidbody>();
            playerPos = t.position;
            playerFwd = t.forward;
            // A player without a Rigidbody reads as standing still.
            playerVel = body != null ? body.velocity : Vector3.zero;
        }
    }

    public void ScreenShake(PlayerID player, float radius, float amount, ShakeType type) {
        IPlayer_Mediator p;
        // An unknown ID, or a player farther than radius, adds nothing; within radius, every
        // ScreenJam in the scene gets amount, not only that player's.
        if (players.val.TryGetValue(player, out p) && Vector3.Distance(((Component)p).transform.position, transform.position) <= radius) {
            foreach (ScreenJam jam in FindObjectsOfType<ScreenJam>()) {
                jam.AddIntensity(amount);
            }
        }
    }

    /// <summary>
    /// This mob's share of the screens' lasting shake becomes amount; it goes when the mob does.
    /// </summary>
    public void AddPersistentShake(PlayerID player, float amount, ShakeType type) {
        // Adds the change from the previous amount: going from 0.2 to 0.5 adds 0.3 to each
        // ScreenJam, and a later 0 takes 0.5 away.
        foreach (ScreenJam jam in FindObjectsOfType<ScreenJam>()) {
            jam.intensityOffset += amount - _persistentShake;
        }
        _persistentShake = amount;
    }

    public void PlayAlertSound() {
        PlaySound(view.alertSound);
    }

    public void PlayFireSound() {
        PlaySound(view.fireSound);
    }

    public void PlaySpecialSound() {
        PlaySound(view.specialSound);
    }

    public void PlaySplodeSound() {
        PlaySound(view.splodeSound);
    }

    public void StartReactorDeathSounds() {
        // Makes a new event instance on each call and starts it without checking soundEnabled.
        FMOD.Studio.EventInstance reactorDeath = Sound.CreateInstance(view.reactorDeathSound);
        if (reactorDeath != null) {
            reactorDeath.start();
        }
    }

    /// <summary>
    /// A small explosion where the mob is.
    /// </summary>
    public void SpawnMinisplosm() {
        Prefabs.Fetch("Minisplosm").transform.position = transform.position;
    }

    private void PlaySound(string path) {
        if (soundEnabled) {
            Sound.PlayOneShot(path, transform.position);
        }
    }
}
