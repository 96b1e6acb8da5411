/*
 * Ammo drop built on a blank pickup prefab: Drop instantiates it, puts this component on its first
 * trigger collider's object and flings it randomly. Its triggers stay off for half a second, then
 * touching pickers collect it through the base trigger logic. Attract lets a picker claim it from
 * afar, after which FixedUpdate pulls it toward that picker, and only that picker may collect it.
 * With fading on, it flashes after a configured decay time and is destroyed three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* AmmoPickup
 * 
 * AmmoPickup containing different ammo types
 * can be dropped by turrets.
 */
public class AmmoPickup : Pickup {

	[SerializeField] private AmmoType	_ammoType;
	[SerializeField] private float		_ammo;
	private IPickerUp					_track;
	private List<Collider>				_triggers;
	private List<Collider>				_colliders;
	private static GameObject			_blank;
	private Rigidbody					__rigidbody;
	/// <summary>
	/// The component sits on a trigger child, so the rigidbody is found on the parent root.
	/// </summary>
	private Rigidbody _rigidbody { get { if (__rigidbody == null) { __rigidbody = transform.parent.GetComponent<Rigidbody>(); } return __rigidbody; } }
	private bool						_active;
	public bool							active { get { return _active; } }
	private bool						_fade = true;	
	/// <summary>
	/// Countdown in seconds; zero or less makes Start activate the drop at once.
	/// </summary>
	private float						_timeTilActive = 0.5f;

	private List<Collider> triggers
	{
		get
		{
			if (_triggers == null)
			{
				_triggers = new List<Collider>();
				Collider[] childColliders = transform.parent.GetComponentsInChildren<Collider>(true);
				foreach (Collider col in childColliders)
				{
					if (!col.isTrigger) continue;
					_triggers.Add(col);
				}
			}
			return _triggers;
		}
	}

	/// <summary>
	/// Non-trigger colliders, which Attract disables so a homing drop stops colliding.
	/// </summary>
	private List<Collider> colliders
	{
		get
		{
			if (_colliders == null)
			{
				_colliders = new List<Collider>();
				Collider[] childColliders = transform.parent.GetComponentsInChildren<Collider>(true);
				foreach (Collider col in childColliders)
				{
					if (col.isTrigger) continue;
					_colliders.Add(col);
				}
			}
			return _colliders;
		}
	}

	private static GameObject blank
	{
		get
		{
			if (_blank == null)
			{
				_blank = Resources.Load<GameObject>("Pickups/Blank/BlankAmmoPickup");
			}
			return _blank;
		}
	}

	private string kObj { get { return LangObjs.AMMOTYPE; } }

	[Inject(SWorld.fAMMO_DECAY)]
	public ISetting<float> _ammoDecay{ private get; set;}
	[Inject(SWorld.fNANITE_DECAY)]
	public ISetting<float> _naniteDecay { private get; set;}


	[Inject(WorldFactor.AMMO_DECAY)]
	public ISetting<float> _ammoDecayFactor { private get; set;}
	[Inject(WorldFactor.NANITE_DECAY)]
	public ISetting<float> _naniteDecayFactor{ private get; set;}
	
	protected static GameObject NewPickup(Vector3 pos, Quaternion rot)
	{
		return Instantiate(blank, pos, rot);
	}

	/// <summary>
	/// Local-space force: each axis is random in -1..1 (local z is 0.8..1 when fwd), then scaled by
	/// 4000 and forceScale.
	/// </summary>
	protected static void Eject(GameObject go, float forceScale, bool fwd)
	{
		go.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),fwd ? Random.Range(0.8f,1f):Random.Range(-1f,1f))*ejectionForce*forceScale);
	}

	public static GameObject Drop(AmmoType ammoType, float ammo, Vector3 pos, Quaternion rot, float forceScale = 1, bool fwd = false, bool fade = true)
	{	//	forceScale is 1 by default, but can be set to higher vals e.g. when dropped by a mining ship
		GameObject go = NewPickup(pos, rot);
		// Because the component goes on the trigger child, other members reach the root through
		// transform.parent.
		AmmoPickup aPickup = AddPUCompToThisGO(go).AddComponent<AmmoPickup>();
		aPickup.SetAmmo(ammoType, ammo, fade);
		if (ammoType == AmmoType.NANITES)
		{
			// Nanite drops show at half size.
			go.transform.localScale *= 0.5f;
		}
		Eject(go, forceScale, fwd);
		return go;
	}

	public void SetAmmo(AmmoType ammoType, float ammo, bool fade = true)
	{
		_ammoType = ammoType;
		_ammo = ammo;
		_fade = fade;
	}

	/// <summary>
	/// Triggers stay off until the FixedUpdate countdown ends, so nothing collects the drop early.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		SetupView();
		if (_fade) StartCoroutine(Fade());
		if (_timeTilActive > 0)
		{
			foreach(var col in triggers)
			{
				col.enabled = false;				
			}
		}
		else
			_active = true;
	}

	protected virtual void SetupView()
	{
		SetupView(_ammoType, true, _ammo);
	}


	protected override void PostLabel()
	{
		base.PostLabel();
		ToggleLabel(false);
	}

	protected virtual bool PickerCanPickUp(IPickerUp ipu, bool delayed = false)
	{
		return ipu.CanPickUp(_ammoType, _ammo, delayed);
	}

	protected virtual void PickerPickUp(IPickerUp ipu, bool delayed = false)
	{
		ipu.PickUp(_ammoType, _ammo, delayed);
	}

	/// <summary>
	/// Once claimed, only the claimant may collect.
	/// </summary>
	protected override bool CanBePickedUp(IPickerUp ipu)
	{
		if (_track != null)
		{
			return ipu == _track;
		}
		else
		{
			return PickerCanPickUp(ipu);
		}
	}

	/// <summary>
	/// A picker already touching the drop and able to take it collects at once; otherwise a picker
	/// able to take it as a delayed pickup claims it, replacing any earlier claim.
	/// </summary>
	public void Attract(IPickerUp ipu)
	{
		if (_touching.Contains(ipu) && PickerCanPickUp(ipu))
		{
			PickUp(ipu);
		}
		else
		{
			if (PickerCanPickUp(ipu, true))
			{
				foreach (var col in colliders)
				{
					col.enabled = false;
				}
				_track = ipu;
			}
		}
	}

	protected override void OnPickUp(IPickerUp ipu, bool equip = false)
	{
		if (_track == null)
		{
			PickerPickUp(ipu, false);
		}
		else
		{
			PickerPickUp(ipu, true);
		}
	}

	void FixedUpdate()
	{
		if (!_active)
		{
			_timeTilActive -= Time.fixedDeltaTime;
			if (_timeTilActive < 0)
			{
				_active = true;
				foreach (var col in triggers)
				{
					col.enabled = true;				
				}
			}
		}
		if (_track != null)
		{
			// At a 0.02 s step this adds a force of 600 per step toward the claimant, whatever the
			// distance.
			_rigidbody.AddForce((_track.pos-transform.position).normalized * 30000 * Time.fixedDeltaTime);
		}
	}

	IEnumerator Fade()
	{
		// Lifetime is the setting times its world factor, e.g. 20 s × 1.5 = 30 s.
		float decay = 0f;
		if (_ammoType == AmmoType.NANITES)
		{
			decay = _naniteDecay.val * _naniteDecayFactor.val;
		}
		else
		{
			decay = _ammoDecay.val * _ammoDecayFactor.val;
		}
		yield return new WaitForSeconds(decay);

		// Flash and destroy both last 3 s; destroying the root removes the mesh and colliders too.
		Flasher f = GetComponentInParent<Flasher>();
		f.Flash(3f, 20f, true, false);

		Destroy(this.transform.parent.gameObject, 3f);
	}

}
