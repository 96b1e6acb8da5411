/*
 * Single-button setting row that finds its parts by searching children rather than through
 * serialized fields. The button is the first `UIInteractable`, including inactive ones. The value
 * text is the first `LangText` under that button. The label is the first other `LangText` in the
 * row. Each is cached after its first successful lookup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MenuButtonElement : MenuGuiElement {

	UIInteractable _btn;
	UIInteractable btn {
		get {
			if (_btn == null) {
				// Needs at least one UIInteractable child; indexing an empty array throws.
				_btn = GetComponentsInChildren<UIInteractable>(true)[0];
			}
			return _btn;
		}
	}

	LangText _label;
	LangText label {
		get {
			if (_label == null) {
				LangText[] lts = GetComponentsInChildren<LangText>(true);
				foreach (LangText lt in lts) {
					// Here value is the property below, so the button's own text is never taken as
					// the label. With only one LangText, label stays null and is searched for
					// again on each access.
					if (lt != value) {
						_label = lt;
						break;
					}
				}
			}
			return _label;
		}
	}
	
	LangText _value;
	LangText value {
		get {
			if (_value == null) {
				// Needs a LangText under the button, or the index throws.
				_value = btn.GetComponentsInChildren<LangText>(true)[0];
			}
			return _value;
		}
	}
	
	public override UIInteractable defaultUii {
		get {
			return btn;
		}
	}
	
	public override GameObject defaultSelection {
		get {
			return defaultUii.gameObject;
		}
	}
	
	public UnityEngine.UI.Button.ButtonClickedEvent onClick {
		get {
			return btn.onBtnClick;
		}
	}
	
	public UnityEngine.Events.UnityEvent onSelect {
		get {
			return btn.onBtnSelect;
		}
	}
	
	public override void SetLabel(
		string obj,
		string key, 
		string[] fields = null
	) {
		// A missing label is skipped, but the value text must exist.
		if (label != null) {
			label.Set(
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
		value.Set(
			obj,
			key,
			fields
		);
	}
	public override void SetLabel(
		string key, 
		string[] fields
	) {
		if (label != null) {
			label.Set(
				label.obj,
				key,
				fields
			);
		}
	}
	public override void SetValue(
		string key,
		string[] fields
	) {
		// Keeps the value text's current obj; the base Callback(string) arrives here with the
		// setting's value as key.
		value.Set(
			value.obj,
			key,
			fields
		);
	}
}
