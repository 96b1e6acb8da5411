using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's inventory menu, opened and closed by its Inventory press. Its list has a tile for
/// each module the player holds, the equipped ones highlighted; the viewer shows the tile selected,
/// and a click on a tile offers its subtile's Equip or Dequip and Drop. Equipping goes through the
/// equip signals; a module dropped (by the subtile or the Drop press, for the module shown) leaves
/// the inventory as an item crate. The HUD's weapon display shows the equipped primary.
/// </summary>
public class GuiInventory : GuiBase, IGuiInventory {
	[Inject]
	public ISetting<Dictionary<PlayerID, IPlayer_Mediator>> players { get; set; }
	[Inject]
	public EquipModuleSignal equipModule { get; set; }
	[Inject]
	public EquipHullSignal equipHull { get; set; }

	[SerializeField] InventoryList _list;
	[SerializeField] ModuleTile _tilePrefab;
	[SerializeField] ItemViewer _viewer;
	[SerializeField] InventorySubtile _subtile;
	[SerializeField] HUDWepDisplay _weaponDisplay;

	List<ModuleTile> _tiles = new List<ModuleTile>();

	protected override bool _switchAlpha { get { return true; } }

	IInventory inventory { get { return (IInventory)players.val[_playerID]; } }

	protected override void PostSetupPlayerID(PlayerID pid) {
		base.PostSetupPlayerID(pid);
		_input.onInventory.AddListener(OnInventory);
		_input.onDrop.AddListener(OnDrop);
		equipModule.AddListener(OnEquip);
		equipHull.AddListener(OnEquip);
		Refresh();
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if (_input != null) {
			_input.onInventory.RemoveListener(OnInventory);
			_input.onDrop.RemoveListener(OnDrop);
			equipModule.RemoveListener(OnEquip);
			equipHull.RemoveListener(OnEquip);
		}
	}

	void OnInventory(InputEvent evt) {
		if (isOpen) {
			Close(true);
		} else {
			Open();
		}
	}

	void OnDrop(InputEvent evt) {
		if (isOpen && _viewer.module != null) {
			Drop(_viewer.module);
		}
	}

	void OnEquip(IModule_Mediator module, int slot, bool equip) {
		Refresh();
	}

	protected override void PostOpen() {
		base.PostOpen();
		Refresh();
	}

	public void Equip(IModule_Mediator module) {
		(module.moduleType == ModuleType.HULL ? equipHull : equipModule).Dispatch(module, -1, true);
	}

	public void Dequip(IModule_Mediator module) {
		(module.moduleType == ModuleType.HULL ? equipHull : equipModule).Dispatch(module, -1, false);
	}

	public void Drop(IModule_Mediator module) {
		inventory.RemoveModule(module);
		module.transform.gameObject.SetActive(false);
		ItemPickup.Drop(module.transform.gameObject);
		Refresh();
	}

	/// <summary>
	/// The HUD shows the equipped primary in the lowest slot; while open, the list is made anew and
	/// its first tile selected.
	/// </summary>
	void Refresh() {
		List<IModule_Mediator> modules = inventory.modules.Values.SelectMany(m => m).ToList();
		IModuleWeapon_Mediator primary = modules.Where(m => m.moduleType == ModuleType.PRIMARY && m.currentSlot > -1)
			.OrderBy(m => m.currentSlot).FirstOrDefault() as IModuleWeapon_Mediator;
		if (_weaponDisplay.weapon != primary) {
			_weaponDisplay.weapon = primary;
		}
		if (!isOpen) {
			return;
		}
		_subtile.Deactivate();
		_list.RemoveItems(_tiles.ToArray());
		foreach (ModuleTile t in _tiles) {
			Destroy(t.gameObject);
		}
		_tiles = modules.Select(Tile).ToList();
		_list.AddItems(_tiles.ToArray());
		_list.Highlight(modules.Where(m => m.currentSlot > -1).ToList());
		if (_tiles.Count > 0) {
			Select(_tiles[0], false);
		} else {
			_viewer.module = null;
		}
	}

	ModuleTile Tile(IModule_Mediator module) {
		ModuleTile tile = Instantiate(_tilePrefab);
		tile.module = module;
		tile.GetComponentInChildren<LangText>(true).Set(module.moduleName);
		tile.onSelect.AddListener(t => Show(module));
		tile.onClick.AddListener(t => {
			Show(module);
			_subtile.Deactivate();
			_subtile.Activate(module);
		});
		ListenToInteractable(tile);
		return tile;
	}

	void Show(IModule_Mediator module) {
		_viewer.chassisModel = module.chassisModel;
		_viewer.module = module;
	}
}
