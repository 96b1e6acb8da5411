/// <summary>
/// What a chassis shows to other code: its name, transform and player ID, setters for factors and
/// for ammo and health regen, and EnterRoom, which records its current room.
/// </summary>
public interface IChassis_Mediator {
    string entityName { get; }
    UnityEngine.Transform transform { get; }
    void SetFactor(ModuleFactor type, float val, float duration);
    void SetFactor(WorldFactor type, float val, bool add, float duration);
    void ModAllAmmoRegen(float delayAdd, float rateFactor, float limitFracAdd);
    void ModAmmoRegen(AmmoType ammoType, float delayAdd, float rateFactor, float limitFracAdd);
    void ModHealthRegen(float delayAdd, float rateFactor, float limitFracAdd);
    PlayerID playerID { get; }
    void EnterRoom(Room room);
}
