using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mob's chassis as the actions of its behaviour tree see it: its body and meshes, its state, what
/// it knows of the players, and the states (thrust, rotation, fire, boost) that drive it.
/// </summary>
public interface IAIInterface {
    Transform transform { get; }
    Rigidbody rb { get; }
    Transform hullMesh { get; }
    Transform weaponMesh { get; }
    Transform specialMesh { get; }

    /// <summary>The other mobs of its swarm.</summary>
    List<IAIInterface> swarm { get; }
    /// <summary>Hits taken and not yet handled by its tree.</summary>
    List<DamageEvent> hits { get; }
    float health { get; }
    float maxHealth { get; }
    bool isDead { get; set; }
    /// <summary>True once the chassis is gone.</summary>
    bool hasDestructed { get; }
    bool invincible { get; set; }
    bool isAlert { get; set; }
    bool soundEnabled { get; set; }
    bool friendWasHitByPlayer { get; set; }
    PlayerID lastPlayerHitBy { get; }
    float reactorSpinRate { get; set; }

    /// <summary>Where the player was last seen, facing and moving.</summary>
    Vector3 playerPos { get; }
    Vector3 playerFwd { get; }
    Vector3 playerVel { get; }
    /// <summary>When a player last fired the first and the second weapon.</summary>
    float lastTimePlayerFired1 { get; }
    float lastTimePlayerFired2 { get; }

    /// <summary>Thrust per local axis.</summary>
    Vector3 thrustState { get; }
    void SetThrustState(Vector3 thrust);
    /// <summary>Turn about each local axis: x pitch, y yaw, z roll.</summary>
    void RotateState(Vector3 rotate);
    void Fire1State(bool firing);
    void BoostState(bool boosting);
    void OnStunned(bool stunned);
    void PreFireFX(bool on);

    /// <summary>The level surfaces that the sensors' rays meet within distance.</summary>
    List<RaycastHit> PollProximitySensor(SensorDensity density, float distance);
    /// <summary>
    /// Looks for a player within range, in plain sight, inside the cone (the least dot product of its
    /// forward with the way to the player) unless nearer than coneRange; -1 for both looks all round.
    /// </summary>
    void PollSeePlayer(float range, float cone, float coneRange);
    /// <summary>Shakes the player's screen by amount if the player is within radius.</summary>
    void ScreenShake(PlayerID player, float radius, float amount, ShakeType type);
    /// <summary>Holds a shake of amount on the player's screen.</summary>
    void AddPersistentShake(PlayerID player, float amount, ShakeType type);

    void PlayAlertSound();
    void PlayFireSound();
    void PlaySpecialSound();
    void PlaySplodeSound();
    void StartReactorDeathSounds();
    void SpawnMinisplosm();
}
