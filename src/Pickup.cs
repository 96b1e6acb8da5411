/*
 * Base for dropped pickups, sitting on a trigger child of a pickup root. Entering colliders must
 * belong to an IPickerUp; one allowed to collect triggers PickUp when pickupOnTrigger is set, and
 * others are remembered in the touching list until they leave. PickUp runs the subclass OnPickUp
 * and destroys the root. SetupView colours the root's material and picks a size-tiered mesh from
 * injected per-type settings.
 */
using System.Collections.Generic;
using UnityEngine;

/* Pickup
 * 
 * Base class for pickups dropped by turrets
 */

public class Pickup : strange.extensions.mediation.impl.View {

	protected const float			ejectionForce = 4000f;
	protected const string			RESOURCE_PATH = "Pickups/Blank";
	
	protected virtual bool setColour { get { return true; } }
	protected virtual bool _hasLabel { get { return true; } }
	private LangText				__text;
	private LangText _text { get { if (__text == null) { __text = GetComponentInChildren<LangText>(); } return __text; } }
	protected void					SetText(string obj, string key) { _text.Set(obj, key); }
	protected void ToggleLabel (bool on = true) { if (_text) { _text.transform.parent.parent.gameObject.SetActive(on); } }
	private Material				_mat;
	/// <summary>
	/// Renderer.material yields a per-renderer copy, which OnDestroy destroys.
	/// </summary>
	protected Material				mat { get {if (_mat == null) _mat = transform.parent.GetComponentInChildren<PickupContainer>().GetComponentInChildren<Renderer>().material; return _mat; } }
	protected List<IPickerUp>		_touching = new List<IPickerUp>();

	protected override void Awake()
	{
		base.Awake();
		if (!_hasLabel) ToggleLabel(false);
	}

	//	Injected
	[Inject] public strange.extensions.injector.api.IInjectionBinder			_injectionBinder{ get; set; }

	protected GameObject			mesh { get; private set; }

	protected virtual bool			pickupOnTrigger { get { return true; } }

	void OnTriggerEnter( Collider col)
	{
		IPickerUp ipu = col.gameObject.GetInterfaceInParent<IPickerUp>();
		if (ipu == null)
		{
			throw new MissingReferenceException("Objects on Player layer must include an IPickerUp object");
		}
		// A picker allowed to collect is not added to _touching, even when pickupOnTrigger is
		// false.
		if (CanBePickedUp(ipu))
		{
			if (pickupOnTrigger) PickUp(ipu);
		}
		else
		{
			_touching.Add(ipu);
		}
	}

	void OnTriggerExit(Collider col)
	{
		IPickerUp ipu = col.gameObject.GetInterfaceInParent<IPickerUp>();
		if (ipu == null)
		{
			throw new MissingReferenceException("Objects on Player layer must include an IPickerUp object");
		}
		_touching.Remove(ipu);
	}

	protected virtual bool CanBePickedUp(IPickerUp ipu)
	{
		return true;
	}

	public void PickUp(IPickerUp ipu)
	{
		OnPickUp(ipu);
		Destroy(transform.parent.gameObject);
	}

	public void PickUpAndEquip(IPickerUp ipu)
	{
		OnPickUp(ipu, true);
		Destroy(transform.parent.gameObject);
	}

	protected virtual void OnPickUp(IPickerUp ipu, bool equipImmediately = false)
	{
	}

	protected void SetupView(object name, bool createMesh = false, float val = -1)
	{
		// Settings are looked up by name, which can be an ammo type, drop type or module type.
		ISetting<PickupTypeSettings> settings = _injectionBinder.GetInstance<ISetting<PickupTypeSettings>>(name);
		if (setColour)
		{
			Color col = settings.val.color;
			// Alpha is forced to 1 whatever the configured colour.
			col.a = 1;
			mat.SetColor("_Color", col);
		}
		
		if (createMesh)
		{
			// Tiers by value: e.g. thresholdS 10 and thresholdM 50 give meshS for 10 or less,
			// meshM for 30 and meshL for 60; zero or negative values use meshS.
			if (val > 0)
			{
				if (val > settings.val.thresholdS)
				{
					if (val > settings.val.thresholdM)
					{
						CreateMesh(settings.val.meshL);
					}
					else
					{
						CreateMesh (settings.val.meshM);
					}
				}
				else
				{
					CreateMesh (settings.val.meshS);
				}
			}
			else
			{
				CreateMesh (settings.val.meshS);
			}
		}


		if (_hasLabel) PostLabel();
	}



	protected void CreateMesh(GameObject go)
	{
		if (go != null)
		{
			// The mesh is parented to this object, so it is destroyed with the root.
			mesh = Instantiate (go, transform.position, transform.rotation);
			mesh.transform.parent = transform;
		}
	}

	protected virtual void PostLabel()
	{
	}

	/* Utils
	 * 	 * */

	protected static GameObject AddPUCompToThisGO(GameObject go)
	{
		// Returns the first trigger collider's object, which subclasses add their component to; a
		// prefab without one throws.
		Collider[] cols = go.GetComponentsInChildren<Collider>();
		for (int i = 0; i < cols.Length; i++)
		{
			if (cols[i].isTrigger)
			{
				return cols [i].gameObject;
			}
		}
		throw new MissingComponentException("Pickup prefab not set up correctly");
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (_mat != null)
		{
			Destroy(_mat);
		}
	}
}
