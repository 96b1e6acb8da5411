/*
 * Handles hits on level geometry: it spawns an impact effect and plays an explosion sound chosen
 * by the surface type, and keeps no health. Only the two Damage overloads without a splash factor
 * do anything; the splash and force entry points are empty. A per-frame flag, cleared in Update,
 * lets the sound play at most once per frame even when several hits land together.
 */
using UnityEngine;
using System;

using FMODUnity;

public enum EnvironmentDamageableType {
	NONE,
	LAVA,
	CRYSTAL
}

public class EnvironmentDamageable : MonoBehaviour, IDamageableBase, IDamageable 
{
	public EnvironmentDamageableType damageableType;

	private const string EVT_LAVA = "event:/SFX/lava_explosion";
	private const string EVT_CRYSTAL = "event:/SFX/crystal_explosion";

    public GameObject _spawnOnHit; // what to spawn on impact
	[SerializeField] private float _minSpawnDmg; // min dmg required to spawn particle
	private string _entityName;

	private bool _hitThisFrame;
    string _kObj = "environment";

	DamageSignal _onDamaged = new DamageSignal();
    public DamageSignal onDamaged {
        get { return _onDamaged; }
    }

	public EnvironmentDamageable()
	{

	}

    public void Damage(IDamager damager, Vector3 point, Vector3 normal, Collider col)
    {
        // Damage from a damager whose playerID is NONE is ignored entirely, so it spawns no hit
        // effect and plays no sound.
        if (damager.playerID == PlayerID.NONE) {
            return;
        }
        // The test is strictly greater, so damage equal to the threshold spawns nothing.
        if (damager.damage > _minSpawnDmg)
        {
            var go = GameObject.Instantiate(_spawnOnHit);
            go.transform.position = point;
            go.transform.forward = normal;

			if (!_hitThisFrame && damageableType != EnvironmentDamageableType.NONE) { // sound, no more than once per frame
				// Any type other than CRYSTAL reaching this line is LAVA, since NONE was excluded
				// just above.
				Sound.PlayOneShot(damageableType == EnvironmentDamageableType.CRYSTAL ? EVT_CRYSTAL : EVT_LAVA, transform.position);
				_hitThisFrame = true;
			}
		 }
    }

    public void Damage(IDamager damager, Vector3 point, Collider col) {
        // When no surface normal is given, the spawned effect faces a random direction.
        Damage(damager, point, UnityEngine.Random.rotation * Vector3.forward, col);
    }

	public void Damage(IDamager damager, float splashFactor, Vector3 point, Collider col) {
	}

	public void Damage(IDamager damager, float splashFactor, Vector3 point, Vector3 normal, Collider col) {
	}

	public void AddForce(Vector3 force, IDamager damager) {
	}

    public string entityName {
        get {
            // The localized key is built once, on first read, so changing damageableType
            // afterwards does not change the cached name.
            if (_entityName == null) {
                _entityName = LangText.ToCompKey(_kObj, damageableType.ToString());
            }
            return _entityName;
        }
    }

	private void Update() {
		_hitThisFrame = false;	
	}

    Transform IDamageableBase.transform {
        get { return transform; }
    }
}
