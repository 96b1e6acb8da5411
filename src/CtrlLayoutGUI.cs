using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A controller's diagram with a label at each of its elements, each LangText below named after its
/// element. It is for the controllers whose lower-case name holds one of its names.
/// </summary>
public class CtrlLayoutGUI : MonoBehaviour {
	[SerializeField] string[] _ctrlNames;

	public bool Match(string ctrlName) {
		foreach (string n in _ctrlNames) {
			if (ctrlName.Contains(n)) { return true; }
		}
		return false;
	}

	/// <summary>Each element shows its action's text from langObj; an element with no action is hidden.</summary>
	public void DrawLabels(Dictionary<string, string> actions, string langObj) {
		foreach (LangText label in GetComponentsInChildren<LangText>(true)) {
			string action;
			bool mapped = actions.TryGetValue(label.name, out action);
			label.gameObject.SetActive(mapped);
			if (mapped) { label.Set(langObj, action); }
		}
	}
}
