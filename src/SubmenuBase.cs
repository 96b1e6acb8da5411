using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A page of a GuiMenu, shown under its tab. The menu hands it its player and its button sounds,
/// shows it and closes it, and listens to onModal: the page, whether a modal is up in it, and
/// whether the page takes cancel meanwhile. Its rows are copies of the style's prefabs, made under a
/// parent with their texts set from the language table.
/// </summary>
public abstract class SubmenuBase : View {
	[SerializeField] bool _useMe = true;
	[SerializeField] MenuStyle _style;

	[Inject]
	public IInjectionBinder injectionBinder { get; set; }

	protected PlayerID _playerID;
	bool _muteSelect;

	protected abstract string kObj { get; }
	protected string kMiscObj { get { return LangObjs.MENU_MISC; } }
	protected MenuStyle style { get { return _style; } }
	/// <summary>The row parents whose layout is rebuilt once rows are added.</summary>
	protected virtual Transform[] layoutsToRebuild { get { return new Transform[0]; } }

	public bool useMe { get { return _useMe; } }
	public GuiMenu parent { get; set; }
	public UnityAction btnClick { get; set; }
	public UnityAction btnHover { get; set; }
	public Signal<SubmenuBase, bool, bool> onModal { get; } = new Signal<SubmenuBase, bool, bool>();

	/// <summary>Open while its menu is open and it is the page shown.</summary>
	public bool isOpen { get { return parent != null && parent.isOpen && gameObject.activeInHierarchy; } }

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

	// Rows

	/// <summary>A button showing the value (valObj, valKey, valFields) beside the label (lblObj, lblKey).</summary>
	protected MenuButtonElement SetupButton(MenuButtonElement prefab, UnityAction onClick, Transform parent,
			string valObj, string valKey, string lblObj = null, string lblKey = null, string[] valFields = null) {
		MenuButtonElement e = Row(prefab, parent, lblObj, lblKey);
		e.onClick.AddListener(onClick);
		e.SetValue(valObj, valKey, valFields);
		return e;
	}

	/// <summary>Previous and next step the value; Apply confirms it.</summary>
	protected MenuBidirectionalApplyElement SetupBidirApplyButton(MenuBidirectionalApplyElement prefab, UnityAction onPrev,
			UnityAction onNext, UnityAction onApply, Transform parent, string valObj, string valKey, string lblObj, string lblKey) {
		MenuBidirectionalApplyElement e = Row(prefab, parent, lblObj, lblKey);
		e.onPrev.AddListener(onPrev);
		e.onNext.AddListener(onNext);
		e.onApply.AddListener(onApply);
		e.SetValue(valObj, valKey);
		return e;
	}

	/// <summary>The slider starts at value within min and max; only later moves reach onChange.</summary>
	protected MenuSliderElement SetupSlider(MenuSliderElement prefab, UnityAction<float> onChange, Transform parent,
			float value, float min, float max, string lblObj, string lblKey) {
		MenuSliderElement e = Row(prefab, parent, lblObj, lblKey);
		e.SetRange(min, max, value);
		e.onValueChanged.AddListener(onChange);
		return e;
	}

	protected MenuLabelElement SetupLabel(MenuLabelElement prefab, Transform parent, string obj, string key) {
		MenuLabelElement e = Instantiate(prefab, parent);
		e.SetLabel(obj, key);
		return e;
	}

	/// <summary>A row with no text or action, such as a divider.</summary>
	protected GameObject SetupMisc(GameObject prefab, Transform parent) {
		return Instantiate(prefab, parent);
	}

	T Row<T>(T prefab, Transform parent, string lblObj, string lblKey) where T : MenuGuiElement {
		T e = Instantiate(prefab, parent);
		e.playBtnClick = PlayClick;
		e.playBtnSelect = PlayHover;
		if (lblKey != null) { e.SetLabel(lblObj, lblKey); }
		return e;
	}

	/// <summary>Marks the row parents' layouts for rebuilding.</summary>
	protected void PostLayout() {
		foreach (Transform t in layoutsToRebuild) {
			LayoutRebuilder.MarkLayoutForRebuild(t as RectTransform);
		}
	}

	// Selection and sounds

	/// <summary>Selects an object; programmatic selection plays the hover sound only when asked.</summary>
	protected void Select(GameObject go, bool playSound) {
		_muteSelect = !playSound;
		EventSystem.current.SetSelectedGameObject(go);
		_muteSelect = false;
	}

	void PlayClick() {
		if (btnClick != null) { btnClick(); }
	}

	void PlayHover() {
		if (btnHover != null && !_muteSelect) { btnHover(); }
	}
}
