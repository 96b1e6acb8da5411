/*
 * Pulls ammo pickups toward the owner found above it in the hierarchy. On entry, and on every stay
 * inside the trigger, an active AmmoPickup under the collider's parent is told to attract. This
 * happens only when no blocker layer lies on the straight line between the two.
 */
using UnityEngine;

public class PickupAttractor : MonoBehaviour {
  private IPickerUp _ipu;
  [SerializeField]
  private LayerMask pickupAttractBlockers;

  private IPickerUp ipu {
    get {
      // Looked up through the parents once, then cached.
      if (_ipu == null) {
        _ipu = Ext_MB_GetInterface.GetInterfaceInParent<IPickerUp>(this.gameObject);
      }
      return _ipu;
    }
  }

  private void OnTriggerEnter(Collider col) {
    AmmoPickup ammoP = col.transform.parent.GetComponentInChildren<AmmoPickup>();
    if (ammoP != null && ammoP.active && !Physics.Linecast(transform.position, col.transform.position, pickupAttractBlockers.value)) {
      ammoP.Attract(ipu);
    }
  }

  private void OnTriggerStay(Collider col) {
    AmmoPickup ammoP = col.transform.parent.GetComponentInChildren<AmmoPickup>();
    if (ammoP != null && ammoP.active && !Physics.Linecast(transform.position, col.transform.position, pickupAttractBlockers.value)) {
      ammoP.Attract(ipu);
    }
  }
}
