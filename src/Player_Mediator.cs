using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

/// <summary>
/// The player's mediator is also its chassis: perks set its module factors (kept in its model, which
/// its modules read) and regen, and the world factors, which are the game's settings of that name.
/// It picks up pickups, up to its view's limits of health and of each ammo type, and holds the
/// inventory of its modules. Once it starts in the level, its Use press takes the item crate in
/// reach, else uses a useable it touches; a held Use takes the crate and equips it. Hits take its
/// health, and at none it dies: KillPlayerSignal. Its health and ammo regenerate as its view's regen
/// and the perks' changes to it say.
/// </summary>
public class Player_Mediator : Mediator, IPlayer_Mediator, IChassis_Mediator, IPickerUp, IInventory, IDamageable {
    [Inject]
    public Player_View view { get; set; }
    [Inject]
    public IInjectionBinder injectionBinder { get; set; }
    [Inject]
    public IPlayer_Model model { get; set; }

    private Regen _healthRegen = new Regen { rateFactor = 1f };
    private Dictionary<AmmoType, Regen> _ammoRegen = new Dictionary<AmmoType, Regen>();
    private float _lastHit = float.NegativeInfinity;
    private Dictionary<AmmoType, float> _lastSpent = new Dictionary<AmmoType, float>();
    private Room _room;
    private float _health;
    private Dictionary<AmmoType, float> _ammo = new Dictionary<AmmoType, float>();
    private List<ItemPickup> _itemsInReach = new List<ItemPickup>();
    private List<IModule_Mediator> _modules = new List<IModule_Mediator>();

    public string entityName { get { return name; } }
    public PlayerID playerID { get; set; }
    public Signal<DoorKey, Transform> onPickupKey { get; } = new Signal<DoorKey, Transform>();

    [Inject]
    public OnPlayerStartSignal onPlayerStart { get; set; }
    [Inject]
    public KillPlayerSignal killPlayer { get; set; }

    private IInputReader _input;

    public void PostGenerate() {
        _input = injectionBinder.GetInstance<IInputReader>(playerID);
        _input.onUse.AddListener(OnUse);
        _input.onQEquip.AddListener(OnQEquip);
        onPlayerStart.Dispatch(this);
    }

    public override void OnRemove() {
        if (_input != null) {
            _input.onUse.RemoveListener(OnUse);
            _input.onQEquip.RemoveListener(OnQEquip);
        }
    }

    private void OnUse(InputEvent e) {
        if (_itemsInReach.Count > 0) {
            _itemsInReach[0].PickUp(this);
            return;
        }
        UseableBase useable = Object.FindObjectsOfType<UseableBase>().FirstOrDefault(u => u.Touches(this));
        if (useable != null)
            useable.Use(this);
    }

    private void OnQEquip(InputEvent e) {
        if (_itemsInReach.Count > 0)
            _itemsInReach[0].PickUpAndEquip(this);
    }

    public override void OnRegister() {
        _health = view.maxHealth;
    }

    public Vector3 pos { get { return transform.position; } }

    private float Ammo(AmmoType ammoType) {
        float ammo;
        return _ammo.TryGetValue(ammoType, out ammo) ? ammo : 0f;
    }

    public bool CanPickUp(AmmoType ammoType, float ammo, bool delayed) {
        return Ammo(ammoType) < view.maxAmmo;
    }

    public void PickUp(AmmoType ammoType, float ammo, bool delayed) {
        _ammo[ammoType] = Mathf.Min(Ammo(ammoType) + ammo, view.maxAmmo);
    }

    /// <summary>
    /// Takes a shot's ammo; with less than that it takes none and answers false.
    /// </summary>
    public bool SpendAmmo(AmmoType ammoType, float ammo) {
        if (Ammo(ammoType) < ammo) {
            return false;
        }
        _ammo[ammoType] = Ammo(ammoType) - ammo;
        _lastSpent[ammoType] = Time.time;
        return true;
    }

    /// <summary>
    /// Health regenerates from its last hit, each ammo type of the view's regen from when it was last
    /// spent. A dead player regains nothing.
    /// </summary>
    private void Update() {
        if (_health <= 0f) {
            return;
        }
        _health = _healthRegen.Step(_health, view.maxHealth, _lastHit, view.healthRegenDelay, view.healthRegenLimitFrac, view.healthRegenRate);
        foreach (Player_View.AmmoRegen a in view.ammoRegen) {
            float spent;
            _ammo[a.ammoType] = AmmoRegen(a.ammoType).Step(Ammo(a.ammoType), view.maxAmmo,
                _lastSpent.TryGetValue(a.ammoType, out spent) ? spent : float.NegativeInfinity, a.delay, a.limitFrac, a.rate);
        }
    }

    public bool CanPickUp(float hp, bool delayed) {
        return _health < view.maxHealth;
    }

    public void PickUp(float hp, bool delayed) {
        _health = Mathf.Min(_health + hp, view.maxHealth);
    }

    public void Damage(IDamager damager, Vector3 point, Collider col = null) { Damage(damager, 1f, point, col); }
    public void Damage(IDamager damager, Vector3 point, Vector3 normal, Collider col = null) { Damage(damager, 1f, point, col); }
    public void Damage(IDamager damager, float splashFactor, Vector3 point, Vector3 normal, Collider col = null) { Damage(damager, splashFactor, point, col); }

    /// <summary>
    /// A dead player takes no more hits.
    /// </summary>
    public void Damage(IDamager damager, float splashFactor, Vector3 point, Collider col = null) {
        if (_health <= 0f) {
            return;
        }
        DamageEvent hit = DamageEvent.Of(damager, splashFactor, this, playerID, point, _health, view.maxHealth);
        _lastHit = Time.time;
        _health = hit.newHealth;
        if (_health <= 0f) {
            killPlayer.Dispatch(this, hit);
        }
    }

    public void AddForce(Vector3 force, IDamager damager) {
        GetComponent<Rigidbody>().AddForce(force);
    }

    /// <summary>
    /// Items in reach are remembered until they leave it; any module can be carried.
    /// </summary>
    public bool CanPickUp(Module_View moduleView, ItemPickup pickup) {
        if (!_itemsInReach.Contains(pickup))
            _itemsInReach.Add(pickup);
        return true;
    }

    /// <summary>
    /// The module itself comes through AddModuleSignal.
    /// </summary>
    public void PickUp(ItemPickup pickup) {
    }

    public void PickupOutOfRange(ItemPickup pickup) {
        _itemsInReach.Remove(pickup);
    }

    public Dictionary<ModuleType, ReadOnlyCollection<IModule_Mediator>> modules {
        get { return Tools.EnumValues<ModuleType>().ToDictionary(t => t, t => _modules.Where(m => m.moduleType == t).ToList().AsReadOnly()); }
    }

    /// <summary>
    /// A module added is carried under the chassis; only equipped ones are active.
    /// </summary>
    public void AddModule(IModule_Mediator module) {
        _modules.Add(module);
        module.inventory = this;
        module.chassisModel = model;
        module.transform.SetParent(transform, false);
        module.transform.gameObject.SetActive(module.currentSlot > -1);
    }

    public void RemoveModule(IModule_Mediator module) {
        _modules.Remove(module);
        module.inventory = null;
        module.currentSlot = -1;
    }

    /// <summary>
    /// Factors last: perks, the only callers, pass a duration of -1.
    /// </summary>
    public void SetFactor(ModuleFactor type, float val, float duration) {
        model.factors[type] = val;
    }

    public void SetFactor(WorldFactor type, float val, bool add, float duration) {
        ISettingWriter<float> factor = injectionBinder.GetInstance<ISettingWriter<float>>(type);
        factor.val = add ? factor.val + val : val;
    }

    public void ModAllAmmoRegen(float delayAdd, float rateFactor, float limitFracAdd) {
        foreach (AmmoType t in Tools.EnumValues<AmmoType>())
            if (t != AmmoType.NONE && t != AmmoType.NUM)
                ModAmmoRegen(t, delayAdd, rateFactor, limitFracAdd);
    }

    public void ModAmmoRegen(AmmoType ammoType, float delayAdd, float rateFactor, float limitFracAdd) {
        _ammoRegen[ammoType] = AmmoRegen(ammoType).Mod(delayAdd, rateFactor, limitFracAdd);
    }

    private Regen AmmoRegen(AmmoType ammoType) {
        Regen r;
        return _ammoRegen.TryGetValue(ammoType, out r) ? r : new Regen { rateFactor = 1f };
    }

    public void ModHealthRegen(float delayAdd, float rateFactor, float limitFracAdd) {
        _healthRegen = _healthRegen.Mod(delayAdd, rateFactor, limitFracAdd);
    }

    /// <summary>
    /// Leaves the room it was in and enters the new one.
    /// </summary>
    public void EnterRoom(Room room) {
        if (_room != null)
            _room.RoomExited(this);
        _room = room;
        room.RoomEntered(this);
    }

    /// <summary>
    /// Changes to a regen: delay and limit fraction added, rate scaled.
    /// </summary>
    private struct Regen {
        public float delayAdd, rateFactor, limitFracAdd;

        public Regen Mod(float delayAdd, float rateFactor, float limitFracAdd) {
            return new Regen { delayAdd = this.delayAdd + delayAdd, rateFactor = this.rateFactor * rateFactor, limitFracAdd = this.limitFracAdd + limitFracAdd };
        }

        /// <summary>
        /// A value after this frame's regen: from the delay after the last time (of a hit or spend), at
        /// the rate, up to the limit fraction of max; a value at or above the limit stays.
        /// </summary>
        public float Step(float val, float max, float last, float delay, float limitFrac, float rate) {
            float limit = Mathf.Clamp01(limitFrac + limitFracAdd) * max;
            return Time.time - last < delay + delayAdd || val >= limit ? val : Mathf.Min(val + rate * rateFactor * Time.deltaTime, limit);
        }
    }
}
