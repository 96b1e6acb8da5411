/*
 * Action panel for one inventory tile with equip, dequip and drop buttons. Each button acts on the
 * module given to `Activate`. Clicks are routed to the nearest `IGuiInventory` among the parents.
 * `Activate` shows the panel with the buttons that fit the module's state, and `Deactivate` hides
 * it and restores every button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InventorySubtile : MonoBehaviour {
	/// <summary>
	/// Read by the click handlers at click time, so they act on whichever module was last
	/// activated.
	/// </summary>
	IModule_Mediator _module;

	[SerializeField]
	private UIInteractable _equip;

	[SerializeField]
	private UIInteractable _drop;

	[SerializeField]
	private UIInteractable _dequip;

	[SerializeField]
	private GameObject _greyout;

	void Awake () {
		if (_equip) {
			_equip.onClick.AddListener((uii) => {
				gameObject.GetInterfaceInParent<IGuiInventory>().Equip(_module);
			});
		}
		if (_dequip) {
			_dequip.onClick.AddListener((uii) => {
				gameObject.GetInterfaceInParent<IGuiInventory>().Dequip(_module);
			});
		}
		if (_drop) {
			_drop.onClick.AddListener((uii) => {
				gameObject.GetInterfaceInParent<IGuiInventory>().Drop(_module);
			});
		}
	}

	public void Activate (IModule_Mediator mod) {
		// Runs only while the panel is hidden and the module is non-null, so a second call while
		// open keeps the first module.
		if (!gameObject.activeSelf && mod != null) {
			_module = mod;
			_drop.gameObject.SetActive(true);
			gameObject.SetActive(true);
			
			// A slot above -1 hides equip; otherwise dequip is hidden and equip gets focus. Hull
			// and engine modules in a slot get no focus set.
			if (mod.currentSlot > -1) {
				_equip.gameObject.SetActive(false);
				if (mod.moduleType != ModuleType.HULL && 
					mod.moduleType != ModuleType.ENGINE) 
				{
					EventSystem.current.SetSelectedGameObject(_dequip.gameObject);
				}
			} else {
				_dequip.gameObject.SetActive(false);
				EventSystem.current.SetSelectedGameObject(_equip.gameObject);
			}
		}
	}
	public void Deactivate () {
		_module = null;
		// Restores both buttons, so the next Activate starts with all shown and hides only the one
		// it doesn't need.
		_equip.gameObject.SetActive(true);
		_dequip.gameObject.SetActive(true);
		gameObject.SetActive(false);
	}
}
