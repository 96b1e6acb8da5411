/*
 * Label-only menu row that forwards a key, fields and an optional format to its first child
 * LangText, inactive ones included.
 */
using UnityEngine;

public class MenuLabelElement : MonoBehaviour {
	LangText _label;
	LangText label {
		get {
			if (_label == null) {
				// Needs at least one LangText child; the index throws otherwise.
				_label = GetComponentsInChildren<LangText>(true)[0];
			}
			return _label;
		}
	}
	
	public void SetLabel(
		string obj,
		string key,
		string[] fields = null,
		string fmt = null
	) {
		label.Set(
			obj,
			key,
			fields,
			fmt
		);
	}
}
