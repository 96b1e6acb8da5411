/*
 * Bidirectional setting row with an added apply button. The button starts disabled and is disabled
 * again each time the bound setting reports a value. `ToggleApply` lets callers enable it after a
 * pending change.
 */
using UnityEngine;

public class MenuBidirectionalApplyElement : MenuBidirectionalElement {

	[SerializeField]
	private UIInteractable _applyBtn;
	
	private string kApplyObj {
		get {
			return LangObjs.MENU_MISC;
		}
	}
	
	public UnityEngine.UI.Button.ButtonClickedEvent onApply {
		get {
			return _applyBtn.onBtnClick;
		}
	}
	
	protected override void Start () {
		base.Start ();
		
		// The apply label is localised only when a button is assigned.
		if (_applyBtn) {
			_applyBtn.GetComponentInChildren<LangText>().Set(
				kApplyObj,
				"apply"
			);
		}
		
		ToggleApply(false);
	}
	
	public void ToggleApply (bool on) {
		_applyBtn.interactable = on;
	}
	
	/// <summary>
	/// A value coming back from the setting means nothing is pending, so apply is greyed out again.
	/// </summary>
	protected override void Callback(string val) {
		base.Callback(val);
		ToggleApply(false);
	}
}
