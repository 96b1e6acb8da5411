using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

/// <summary>
/// The player's mediator is also its chassis: perks set its module factors and regen, and the world
/// factors, which are the game's settings of that name.
/// </summary>
public class Player_Mediator : Mediator, IPlayer_Mediator, IChassis_Mediator {
    [Inject]
    public Player_View view { get; set; }
    [Inject]
    public IInjectionBinder injectionBinder { get; set; }

    private Dictionary<ModuleFactor, float> _factors = new Dictionary<ModuleFactor, float>();
    private Regen _healthRegen = new Regen { rateFactor = 1f };
    private Dictionary<AmmoType, Regen> _ammoRegen = new Dictionary<AmmoType, Regen>();
    private Room _room;

    public string entityName { get { return name; } }
    public PlayerID playerID { get; set; }
    public Signal<DoorKey, Transform> onPickupKey { get; } = new Signal<DoorKey, Transform>();

    public void PostGenerate() {
    }

    /// <summary>
    /// Factors last: perks, the only callers, pass a duration of -1.
    /// </summary>
    public void SetFactor(ModuleFactor type, float val, float duration) {
        _factors[type] = val;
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
        Regen r;
        if (!_ammoRegen.TryGetValue(ammoType, out r))
            r = new Regen { rateFactor = 1f };
        _ammoRegen[ammoType] = r.Mod(delayAdd, rateFactor, limitFracAdd);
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
    }
}
