using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the HUD: a label, a value and a note.
/// </summary>
public class HUDElement : MonoBehaviour {
	[SerializeField] LangText _label;
	[SerializeField] Text _val;
	[SerializeField] Text _note;

	public string tVal {
		get { return _val.text; }
		set { _val.text = value; }
	}

	public string note {
		get { return _note.text; }
		set { _note.text = value; }
	}

	public void SetLabel(string obj, string key, string[] fields = null, string fmt = null) {
		_label.Set(obj, key, fields, fmt);
	}

	public void Toggle(bool on) {
		gameObject.SetActive(on);
	}
}
