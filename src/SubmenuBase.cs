using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A page of a GuiMenu, shown under its tab. The menu hands it its player and its button sounds,
/// shows it and closes it, and listens to onModal: the page, whether a modal is up in it, and
/// whether the page takes cancel meanwhile.
/// </summary>
public abstract class SubmenuBase : View {
	[SerializeField] bool _useMe = true;

	protected PlayerID _playerID;

	protected abstract string kObj { get; }

	public bool useMe { get { return _useMe; } }
	public GuiMenu parent { get; set; }
	public UnityAction btnClick { get; set; }
	public UnityAction btnHover { get; set; }
	public Signal<SubmenuBase, bool, bool> onModal { get; } = new Signal<SubmenuBase, bool, bool>();

	/// <summary>The tab's label: the page's language object and its title.</summary>
	public LangKeyData menuName { get { return new LangKeyData(kObj, LangObjs.KEY_TITLE); } }

	/// <summary>The first element of the page with something to select.</summary>
	public GameObject defaultElement {
		get {
			foreach (MenuGuiElement e in GetComponentsInChildren<MenuGuiElement>()) {
				if (e.defaultSelection != null) { return e.defaultSelection; }
			}
			return null;
		}
	}

	public virtual void SetupPlayerID(PlayerID pid) {
		_playerID = pid;
	}

	public virtual void PostOpen() {
	}

	public virtual void PreClose() {
	}
}
