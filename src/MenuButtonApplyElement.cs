/*
 * Setting row with a value button and a separate apply button. Both expose their click events.
 * Label and value updates forward to their `LangText`s. Apply starts disabled and is disabled
 * again whenever the bound setting reports a value. The value button is the default selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonApplyElement : MenuGuiElement {

	[SerializeField]
	private UIInteractable _valBtn;
	
	[SerializeField]
	private UIInteractable _applyBtn;
	
	[SerializeField]
	private LangText _label;
	
	[SerializeField]
	private LangText _value;
	
	private string kApplyObj {
		get {
			return LangObjs.MENU_MISC;
		}
	}
	
	public override UIInteractable defaultUii {
		get {
			return _valBtn;
		}
	}
	
	public override GameObject defaultSelection {
		get {
			return defaultUii.gameObject;
		}
	}
	
	
	public UnityEngine.UI.Button.ButtonClickedEvent onClick {
		get {
			return _valBtn.onBtnClick;
		}
	}
	
	public UnityEngine.UI.Button.ButtonClickedEvent onApply {
		get {
			return _applyBtn.onBtnClick;
		}
	}
	
	protected override void Start () {
		base.Start ();
		
		// Unlike the bidirectional row, this needs _applyBtn assigned, along with a LangText under
		// it.
		_applyBtn.GetComponentInChildren<LangText>().Set(
			kApplyObj,
			"apply"
		);
			
		ToggleApply(false);
	}
	
	public override void SetLabel(
		string obj,
		string key, 
		string[] fields = null
	) {
		// The label is optional, while _value must be assigned.
		if (_label != null) {
			_label.Set(
				obj,
				key,
				fields
			);
		}
	}
	
	public override void SetValue(
		string obj,
		string key,
		string[] fields = null
	) {
		_value.Set(
			obj,
			key,
			fields
		);
	}
	
	/// <summary>
	/// Keeps the label's current obj and replaces only key and fields.
	/// </summary>
	public override void SetLabel(
		string key,
		string[] fields
	) {
		if (_label != null) {
			_label.Set(
				_label.obj,
				key,
				fields
			);
		}
		
	}
	
	/// <summary>
	/// Base Callback(string) reaches this overload, so the setting's value is used as a key under
	/// _value's obj.
	/// </summary>
	public override void SetValue(
		string key,
		string[] fields
	) {
		_value.Set(
			_value.obj,
			key,
			fields
		);
	}
	
	public void ToggleApply (bool on) {
		_applyBtn.interactable = on;
	}
	
	/// <summary>
	/// A reported value means nothing is pending, so apply is disabled.
	/// </summary>
	protected override void Callback(string val) {
		base.Callback(val);
		ToggleApply(false);
	}
}
