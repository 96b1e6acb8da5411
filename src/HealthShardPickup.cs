using UnityEngine;

/* HealthShardPickup
 * 
 * AmmoPickup variant containing restorative nanites (not real ammo but using the same UI widget)
 * can be dropped by turrets.
 */
public class HealthShardPickup : AmmoPickup
{
	/// <summary>
	/// Health value drawn on screen with the ammo widget, using DropType.HP settings for its mesh
	/// and colour.
	/// </summary>
	float _hp;
	
	public static new GameObject Drop(float hp, Vector3 pos, Quaternion rot, float forceScale = 1)
	{	//	forceScale is 1 by default, but can be set to higher vals e.g. when dropped by a mining ship
		GameObject go = NewPickup(pos, rot);
		HealthShardPickup aPickup = AddPUCompToThisGO(go).AddComponent<HealthShardPickup>();
		aPickup.SetHP(hp);
		Eject(go, forceScale, false);
		return go;
	}

	public void SetHP(float hp, bool fade = true)
	{
		// Ammo type NONE and amount 0 keep the base fade path; pickup checks use _hp through the
		// overrides instead.
		SetAmmo(AmmoType.NONE, 0, fade);
		_hp = hp;
	}

	protected override bool PickerCanPickUp(IPickerUp ipu, bool delayed)
	{
		return ipu.CanPickUp(_hp, delayed);
	}

	protected override void PickerPickUp(IPickerUp ipu, bool delayed)
	{
		ipu.PickUp(_hp, delayed);
	}

	protected override void SetupView()
	{
		SetupView(DropPool.DropType.HP, true, _hp);
	}

}
