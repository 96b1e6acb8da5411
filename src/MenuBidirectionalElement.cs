/*
 * Setting row with previous and next buttons around a localised value text. It exposes both
 * buttons' click events for callers to hook. Label and value updates are forwarded to their
 * `LangText`s. The previous button is the default selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuBidirectionalElement : MenuGuiElement {
	[SerializeField]
	private UIInteractable _prevBtn;
	
	[SerializeField]
	private UIInteractable _nextBtn;
	
	[SerializeField]
	private LangText _label;
	
	[SerializeField]
	protected LangText _value;
	
	public override UIInteractable defaultUii {
		get {
			return _prevBtn;
		}
	}
	
	public override GameObject defaultSelection {
		get {
			return defaultUii.gameObject;
		}
	}
	
	Text __valText = null;
	
	/// <summary>
	/// Lazily fetched and cached Text on the value object.
	/// </summary>
	Text _valText {
		get {
			if (__valText == null) {
				__valText = _value.GetComponent<Text>();
			}
			return __valText;
		}
	}
	
	/// <summary>
	/// Writes raw text directly, bypassing localisation lookup.
	/// </summary>
	public string valText {
		set {
			_valText.text = value;
		}
	}	
	
	public UnityEngine.UI.Button.ButtonClickedEvent onPrev {
		get {
			return _prevBtn.onBtnClick;
		}
	}
	
	public UnityEngine.UI.Button.ButtonClickedEvent onNext {
		get {
			return _nextBtn.onBtnClick;
		}
	}
	
	public override void SetLabel(
		string obj,
		string key, 
		string[] fields = null
	) {
		// The label is optional; the value text must be assigned.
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
	/// These overloads keep the text's current obj and change only key and fields; the base
	/// Callback reaches SetValue this way.
	/// </summary>
	public override void SetLabel( string key, string[] fields ) {
		if (_label != null) {
			_label.Set(
				_label.obj,
				key,
				fields
			);
		}
	}

	public override void SetValue( string key, string[] fields ) {
		_value.Set(
			_value.obj,
			key,
			fields
		);
	}
}
