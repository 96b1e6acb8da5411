/*
 * Base for menu setting rows. Overrides supply the default selection and the label/value setters,
 * which do nothing here. Its properties push sound actions and the interactable flag onto every
 * `UIInteractable` on the row. `AddCallback` binds the row to a setting by storing the player id,
 * subscribing through `Listen` and pushing the current value at once. Every setting kind is turned
 * into a string that ends in `Callback(string)` and then `SetValue`. All subscriptions are removed
 * in `OnDestroy`.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

public class MenuGuiElement : View {
	
	virtual public GameObject defaultSelection {
		get {
			return null;
		}
	}
	
	virtual public UIInteractable defaultUii {
		get {
			return null;
		}
	}
	
	UnityAction _playBtnClick;
	/// <summary>
	/// Only UIInteractables present when this is assigned, inactive ones included, receive the
	/// action; ones added later do not.
	/// </summary>
	public UnityAction playBtnClick {
		protected get {
			return _playBtnClick;
		}
		set {
			_playBtnClick = value;
			UIInteractable uii = GetComponent<UIInteractable>();
			if (uii != null) {
				uii.playBtnClick = value;
			}
			foreach (UIInteractable u in GetComponentsInChildren<UIInteractable>(true)) {
				u.playBtnClick = value;
			}
		}
	}
	
	UnityAction _playBtnSelect;
	public UnityAction playBtnSelect {
		protected get {
			return _playBtnSelect;
		}
		set {
			_playBtnSelect = value;
			UIInteractable uii = GetComponent<UIInteractable>();
			if (uii != null) {
				uii.playBtnSelect = value;
			}
			foreach (UIInteractable u in GetComponentsInChildren<UIInteractable>(true)) {
				u.playBtnSelect = value;
			}
		}
	}
	
	PlayerID _pid;
	
	bool _interactable = true;
	/// <summary>
	/// Applied only to UIInteractables present at assignment; later children keep their own state.
	/// </summary>
	public bool interactable {
		get {
			return _interactable;
		}
		set {
			_interactable = value;
			foreach (UIInteractable u in GetComponentsInChildren<UIInteractable>(true)) {
				u.interactable = _interactable;
			}
		}
	}

	virtual public void SetLabel(
		string obj,
		string key, 
		string[] fields = null
	) {}
	
	virtual public void SetValue(
		string obj,
		string key,
		string[] fields = null
	) {}
	
	virtual public void SetLabel(
		string key, 
		string[] fields = null
	) {}
	
	virtual public void SetValue(
		string key,
		string[] fields = null
	) {}
	
	/// <summary>
	/// Grows by one removal per Listen call, so repeated AddCallback calls all get unsubscribed on
	/// destroy.
	/// </summary>
	System.Action _unlisten;

	/// <summary>Subscribes until the row is destroyed.</summary>
	void Listen<V>(Signal<V> onChange, System.Action<V> callback) {
		onChange.AddListener(callback);
		// The closure keeps the same signal and delegate, so exactly that listener is removed.
		_unlisten += () => onChange.RemoveListener(callback);
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if (_unlisten != null) { _unlisten(); }
	}

	/// <summary>
	/// Per-player settings use _pid to pick the entry; t and f replace the bool's own text.
	/// </summary>
	public void AddCallback (ISetting<Dictionary<PlayerID, bool>> setting, PlayerID pid, string t = null, string f = null) {
		_pid = pid;
		Listen(setting.onChange, Callback);
		_trueValue = t;
		_falseValue = f;
		// Pushing the current value right away lets the row show it before any change fires.
		Callback(setting.val);
	}
	
	public void AddCallback (ISetting<Dictionary<PlayerID, string>> setting, PlayerID pid) {
		_pid = pid;
		Listen(setting.onChange, Callback);
		Callback (setting.val);
	}
	
	public void AddCallback (ISetting<Dictionary<PlayerID, float>> setting, PlayerID pid) {
		_pid = pid;
		Listen(setting.onChange, Callback);
		Callback(setting.val);
	}
	
	public void AddCallback<T>(ISetting<Dictionary<PlayerID, T>> setting, PlayerID pid) where T : struct {
		_pid = pid;
		Listen(setting.onChange, Callback<T>);
		Callback(setting.val);
	}
	
	public void AddCallback (ISetting<bool> setting, PlayerID pid, string t = null, string f = null) {
		_pid = pid;
		Listen(setting.onChange, Callback);
		_trueValue = t;
		_falseValue = f;
		Callback(setting.val);
	}
	
	public void AddCallback (ISetting<string> setting, PlayerID pid) {
		_pid = pid;
		Listen(setting.onChange, Callback);
		Callback(setting.val);	
	}
	
	public void AddCallback (ISetting<float> setting, PlayerID pid) {
		_pid = pid;
		Listen(setting.onChange, Callback);
		Callback(setting.val);
	}
	
	/// <summary>
	/// Value-type settings without their own overload are shown with ToString.
	/// </summary>
	public void AddCallback<T>(ISetting<T> setting, PlayerID pid) where T : struct {
		_pid = pid;
		Listen(setting.onChange, Callback<T>);
		Callback(setting.val);
	}
	
	string _trueValue;
	string _falseValue;
	
	/// <summary>
	/// A null or empty custom string falls back to "True" or "False".
	/// </summary>
	string ValString (bool state) {
		if (state) {
			return string.IsNullOrEmpty (_trueValue) ? state.ToString() : _trueValue;
		} else {
			return string.IsNullOrEmpty (_falseValue) ? state.ToString() : _falseValue;
		}
	}
	
	void Callback (Dictionary<PlayerID, bool> val) {
		// The dictionary must hold an entry for _pid; a missing key throws.
		Callback (ValString(val[_pid]));
	}
	
	void Callback (Dictionary<PlayerID, string> val) {
		Callback (val[_pid]);
	}
	
	void Callback (Dictionary<PlayerID, float> val) {
		Callback (val[_pid]);
	}
	
	void Callback<T>(Dictionary<PlayerID, T> val) where T : struct {
		Callback (val[_pid].ToString());
	}
	
	void Callback<T>(T val) where T : struct{
		Callback (val.ToString());
	}
	
	void Callback(bool val) {
		Callback(ValString(val));
	}
	
	/// <summary>
	/// The overridden Callback covers every kind of setting, since they all end here (floats unless
	/// Callback(float) is overridden too).
	/// </summary>
	virtual protected void Callback(string val) {
		// With one argument this resolves to SetValue(key, fields), so the string is used as a key
		// under the value text's current obj.
		SetValue(val);
	}
	
	/// <summary>
	/// Uses float ToString, so 0.5 is passed on as the key "0.5".
	/// </summary>
	virtual protected void Callback(float val) {
		Callback (val.ToString());
	}
}
