using UnityEngine;

/// <summary>
/// What collects pickups. A delayed pickup is one being drawn in to the picker rather than touched.
/// </summary>
public interface IPickerUp {
    Vector3 pos { get; }
    bool CanPickUp(AmmoType ammoType, float ammo, bool delayed);
    void PickUp(AmmoType ammoType, float ammo, bool delayed);
    bool CanPickUp(float hp, bool delayed);
    void PickUp(float hp, bool delayed);
    /// <summary>An item pickup in reach; true when its module can be taken.</summary>
    bool CanPickUp(Module_View view, ItemPickup pickup);
    void PickUp(ItemPickup pickup);
    void PickupOutOfRange(ItemPickup pickup);
}
