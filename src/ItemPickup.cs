/*
 * Module drop: Drop moves an existing module object into a type-specific blank prefab and attaches
 * this component, while an instance not built by Drop spawns its module from the module manager in
 * Start. Either way SetModule disables the module's colliders and mounts its mesh on the
 * container. Entering the trigger never collects; the picker is told when the module leaves range,
 * and collection dispatches AddModuleSignal with the module data.
 */
using System.Collections.Generic;
using UnityEngine;

/* ItemPickup
 * 
 * ItemPickup
 * can be dropped by turrets.
 */
public class ItemPickup : Pickup {

	protected override bool _hasLabel { get { return false; } }
	protected override bool setColour { get { return false; } }

	[Inject] public AddModuleSignal addModule { private get; set; }

	private static Dictionary<ModuleType, GameObject>	_dropPrefabs;

	[SerializeField] private Module_View				_view;	public Module_View view { get { return _view; } }
	private IModule_Mediator							_module; public IModule_Mediator module { get { if (_module == null) { _module = gameObject.GetInterfaceInChildren<IModule_Mediator>(true); } return _module; } }
	private GameObject									_mesh;
	[SerializeField, HideInInspector] private GameObject _factors;
	private ModuleRegisteredSignal _onModuleRegistered = new ModuleRegisteredSignal();	public ModuleRegisteredSignal onModuleRegistered{ get {return _onModuleRegistered; } }
	private bool dropped = false;

	private PickupContainer _pc;
	
	/// <summary>
	/// One prefab per ModuleType value, loaded by enum name on first call and cached for all later
	/// drops.
	/// </summary>
	private static GameObject GetDropPrefab(ModuleType mt)
	{
		if (_dropPrefabs == null)
		{
			_dropPrefabs = new Dictionary<ModuleType, GameObject>();
			foreach (ModuleType t in System.Enum.GetValues(typeof(ModuleType)))
			{
				_dropPrefabs.Add(t, Resources.Load<GameObject>("Pickups/Blank/BlankPickup_" + t.ToString()));
			}
		}
		return _dropPrefabs[mt];
	}

	public static GameObject Drop(GameObject item)
	{
		GameObject go = Instantiate(GetDropPrefab(item.GetInterface<IModule_View>().moduleType), item.transform.position, item.transform.rotation);
		// With worldPositionStays false, the item keeps its local position and rotation values
		// under the container.
		item.transform.SetParent(go.GetComponentInChildren<PickupContainer>().transform, false);
		IModuleFactors factors = item.GetInterfaceInChildren<IModuleFactors>(true);
		GameObject factorGO = null;
		if (factors != null) factorGO = factors.gameObject;
		ItemPickup iPickup = AddPUCompToThisGO(go).AddComponent<ItemPickup>();
		iPickup.SetModule(item.GetComponent<Module_View>(), factorGO);

		return go;
	}

	private PickupContainer pc
	{
		get
		{
			if (_pc == null)
			{
				_pc = GetComponentInChildren<PickupContainer>();
			}
			return _pc;
		}
	}

	public Transform guiParent { get { return transform.parent; } }

	protected override void Start()
	{

		base.Start();
		// dropped is false only for instances not built by Drop; the clone suffix is stripped so
		// the manager finds the module by its prefab name.
		if (!dropped)
		{
			IModuleManager mgr = _injectionBinder.GetInstance<IModuleManager>(_view.moduleType);
			GameObject item = mgr.Spawn(_view.name.Replace("(Clone)", string.Empty));
			item.transform.SetParent(pc.mount, false);
			SetModule(item.GetComponent<Module_View>(), item.GetInterfaceInChildren<IModuleFactors>(true).gameObject);
		}

		SetupView(_view.moduleType);

		// The container and the mesh are both doubled in size for display.
		GetComponentInChildren<PickupContainer>().transform.localScale *= 2f;
		_mesh.transform.localScale *= 2f;
	}

	public void SetModule(Module_View v, GameObject factors)
	{	//	Remember the factors could be HullFactors, ChassisFactors or ModuleFactors
		_view = v;
		_module = v.GetInterface<IModule_Mediator>();
		_factors = factors;
		// Mesh setup runs once: the first ModuleMesh under the view is used, and all view
		// colliders are disabled so the carried module does not collide.
		if (_mesh == null && _view != null)
		{
			_mesh = _view.GetComponentsInChildren<ModuleMesh>(true)[0].gameObject;

			Collider[] cols = _view.GetComponentsInChildren<Collider>(true);
			foreach (Collider col in cols)
			{
				col.enabled = false;
			}
			_mesh.transform.SetParent(pc.mount, false);
			_mesh.SetActive(true);
		}
		dropped = true;
	}

	protected override bool CanBePickedUp(IPickerUp ipu)
	{
		return ipu.CanPickUp(_view, this);
	}

	void OnTriggerExit(Collider col)
	{
		IPickerUp ipu = col.gameObject.GetInterfaceInParent<IPickerUp>();
		if (ipu == null)
		{
			throw new MissingReferenceException("Objects on Player layer must include an IPickerUp object");
		}
		ipu.PickupOutOfRange(this);
	}
	
	/// <summary>
	/// Contact alone never collects; PickUp or PickUpAndEquip must be called on behalf of the
	/// picker.
	/// </summary>
	protected override bool pickupOnTrigger { get { return false; } }

	protected override void OnPickUp(IPickerUp ipu, bool equipImmediately = false)
	{
		ipu.PickUp(this);
		ipu.PickupOutOfRange(this);
		// equip is true only when collected through PickUpAndEquip.
		addModule.Dispatch(ipu, new ModuleData() {name = _view.name, mT = _view.moduleType, factors = _factors, equip = equipImmediately, slot = -1 });
	}
}
