/*
 * Shows the assigned weapon in the HUD as its name, an ammo-detail line and a spawned copy of its
 * mesh under a mount point. Setting `weapon` always tears down the previous mesh first, cleaning
 * its replaced materials before destroying it. It then either rebuilds all three parts for the new
 * weapon or clears both texts on null. `OnSwitchFireMode` rebuilds only the ammo line from the
 * weapon already held.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

[RequireComponent(typeof(MeshShaderReplacer))]
public class HUDWepDisplay : View
{
	[SerializeField]
	private LangText _name;
	[SerializeField]
	private LangText _ammo;

	[SerializeField]
	private Transform _meshMount;

	private GameObject _mesh;

	private string kHudObj {
		get {
			return LangObjs.HUD;
		}
	}

	private string kAmmoObj {
		get {
			return LangObjs.AMMOTYPE;
		}
	}

	private string kIconObj {
		get {
			return LangObjs.ICONS_AMMO;
		}
	}

	private MeshShaderReplacer _replacer;
	private MeshShaderReplacer replacer {
		get {
			if (_replacer == null) {
				_replacer = GetComponent<MeshShaderReplacer> ();
			}
			return _replacer;
		}
	}

	private IModuleWeapon_Mediator _weapon;
	public IModuleWeapon_Mediator weapon {
		get {
			return _weapon;
		}
		set {
			_weapon = value;
			// Materials are cleaned while the renderers still exist; the old mesh is only
			// destroyed on the next line.
			if (_mesh) {
				replacer.CleanupMaterials (_mesh.GetComponentsInChildren<MeshRenderer> ());
			}
			Destroy (_mesh);

			if (value != null) {
				_name.Set (value.moduleName);

				// The three fields are the ammo type's text key, the per-shot cost and the ammo
				// icon key. For example, an ammoSpec entry of 2 with an ammoCostFactor of 1.5
				// shows "3".
				_ammo.Set(
					kHudObj,
					"ammo_details",
					new string[]{
						LangText.ToCompKey(kAmmoObj, Tools.ToString(value.ammoType)),
						(value.GetAmmoData(1f).ammoSpec[value.ammoType] * value.ammoCostFactor).ToString(),
						LangText.ToCompKey(kIconObj, Tools.ToString(value.ammoType))
					},
					string.Empty
				);

				_mesh = Instantiate (value.mesh);
				// Passing false keeps the prefab's local position, rotation and scale relative to
				// the mount.
				_mesh.transform.SetParent (_meshMount, false);
				_mesh.SetActive (true);
				replacer.ReplaceShaders (_mesh.GetComponentsInChildren<MeshRenderer>());
			} else {
				_name.Clear ();
				_ammo.Clear ();
			}
		}
	}

	/// <summary>
	/// Recomputes the same three ammo fields from the weapon's current ammoType and ammo data. Does
	/// nothing while no weapon is set.
	/// </summary>
	public void OnSwitchFireMode (FireMode mode) {
		if (weapon != null) {
			_ammo.Set (
				kHudObj,
				"ammo_details",
				new string[]{
					LangText.ToCompKey(kAmmoObj, Tools.ToString(weapon.ammoType)),
					(weapon.GetAmmoData(1f).ammoSpec[weapon.ammoType] * weapon.ammoCostFactor).ToString (),
					LangText.ToCompKey(kIconObj, Tools.ToString(weapon.ammoType))
				},
				string.Empty
			);
		}
	}
}
