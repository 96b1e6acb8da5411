using UnityEngine;
using UnityEngine.Events;

namespace SL0 {
	/// <summary>
	/// The controls rebinding panel. Opening and closing it show and hide its object and send
	/// onToggle; on first opening it hands itself to the menus above it, which block their own
	/// input while it is open.
	/// </summary>
	public class RebindingMenu : MonoBehaviour {
		UnityEvent<bool> _onToggle = new UnityEvent<bool>();
		bool _handedOn;

		public UnityEvent<bool> onToggle { get { return _onToggle; } }

		public void Open() {
			if (!_handedOn) {
				_handedOn = true;
				IGuiMenu menu = gameObject.GetInterfaceInParent<IGuiMenu>();
				if (menu != null) { menu.SetupRebindingMenu(this); }
				IGuiMainMenu mainMenu = gameObject.GetInterfaceInParent<IGuiMainMenu>();
				if (mainMenu != null) { mainMenu.SetupRebindingMenu(this); }
			}
			gameObject.SetActive(true);
			_onToggle.Invoke(true);
		}

		public void Close() {
			gameObject.SetActive(false);
			_onToggle.Invoke(false);
		}
	}
}
