using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the weapon module mediators, answering from the weapon's view. A primary fires on its
/// chassis' first fire input (a mob's fire state sends that one too), a secondary on the second;
/// held, it fires its view's projectile from the weapon at the view's rate, with the chassis'
/// velocity. Each shot takes its ammo, as GetAmmoData prices it times the cost factor, from a
/// player's ship, and is not fired without it; a mob keeps no ammo count. A player's shots are
/// counted in its stats.
/// </summary>
public abstract class ModuleWeapon_Mediator : Module_Mediator, IModuleWeapon_Mediator {
    [Inject]
    public IStatsMgr statsMgr { get; set; }

    private InputSignal _fire;
    private float _nextShot;

    private ModuleWeapon_View weaponView { get { return GetComponent<ModuleWeapon_View>(); } }

    public AmmoType ammoType { get { return weaponView.ammoType; } }
    public float ammoCostFactor { get { return weaponView.ammoCostFactor; } }

    public AmmoData GetAmmoData(float charge) {
        AmmoData data = new AmmoData();
        data.ammoSpec[ammoType] = Factored(ModuleFactor.AMMO_COST, weaponView.ammoCost) * charge;
        return data;
    }

    /// <summary>A discrete weapon fires shots at its rate; a continuous one fires every frame, its cost and damage by the frame's time.</summary>
    protected virtual bool isDiscrete { get { return true; } }

    protected override void Listen(IInputReader input, bool on) {
        if (on) {
            _fire = moduleType == ModuleType.SECONDARY ? input.onFire2 : input.onFire1;
            _fire.AddListener(OnFire);
        } else {
            _fire.RemoveListener(OnFire);
        }
    }

    private void OnFire(InputEvent e) {
        if (e.state == InputState.ENDED) {
            EndFire();
            return;
        }
        if (isDiscrete && Time.time < _nextShot) {
            return;
        }
        float cost = GetAmmoData(isDiscrete ? 1f : e.dT).ammoSpec[ammoType] * ammoCostFactor;
        Player_Mediator p = player;
        if (p != null && !p.SpendAmmo(ammoType, cost)) {
            EndFire();
            return;
        }
        _nextShot = Time.time + 1f / weaponView.fireRate;
        ProjectileData data = new ProjectileData { damage = Factored(ModuleFactor.DAMAGE, weaponView.damage), fireRate = weaponView.fireRate, isDiscrete = isDiscrete, splash = weaponView.splash,
            ammoCosts = new Dictionary<AmmoType, float> { { ammoType, cost } } };
        PlayerID id = p != null ? p.playerID : PlayerID.AI;
        Rigidbody b = body;
        Shot(e.dT).Fire(data, b.velocity, this, p != null ? p : (IChassis_Mediator)mob, b.GetComponentsInChildren<Collider>(), null, id);
        if (p != null && (isDiscrete || e.state == InputState.STARTED)) {
            statsMgr.AddStat(StatName.ROUNDS_FIRED, 1, id, new Dictionary<StatCat, string> { { StatCat.WEAPON, moduleName.ToString() } });
        }
    }

    /// <summary>The projectile for a shot: a copy of the view's, at the weapon.</summary>
    protected virtual Projectile_View Shot(float dT) {
        return Instantiate(weaponView.projectile, transform.position, transform.rotation);
    }

    /// <summary>Fire is released, or the ammo ran out.</summary>
    protected virtual void EndFire() {
    }
}
