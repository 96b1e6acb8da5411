using System.Linq;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Text whose words come from the language table: an object and a key, with fields put in the
/// text's {0}, {1}... places and an optional outer format. A key the table lacks shows as itself; a
/// field made by ToCompKey shows its own entry's text. The text is written once the table is at
/// hand, so a Set before this wakes shows when it does.
/// </summary>
[RequireComponent(typeof(Text))]
public class LangText : View {
	const string COMP_MARK = "@";
	const char COMP_SEP = '/';

	[Inject]
	public ILangMgr langMgr { get; set; }

	[SerializeField] string _obj;
	[SerializeField] string _key;
	string[] _fields;
	string _fmt;

	public string obj { get { return _obj; } }

	/// <summary>A field that stands for another entry's text.</summary>
	public static string ToCompKey(string obj, string key) {
		return COMP_MARK + obj + COMP_SEP + key;
	}

	public void Set(string obj, string key, string[] fields = null, string fmt = null) {
		_obj = obj;
		_key = key;
		_fields = fields;
		_fmt = fmt;
		Refresh();
	}

	public void Set(LangKeyData data) {
		Set(data.obj, data.key);
	}

	/// <summary>Empties the text.</summary>
	public void Clear() {
		Set(null, null);
		GetComponent<Text>().text = string.Empty;
	}

	protected override void Awake() {
		base.Awake();
		Refresh();
	}

	void Refresh() {
		if (langMgr == null || string.IsNullOrEmpty(_key)) { return; }

		string s = Lookup(_obj, _key);
		if (_fields != null && _fields.Length > 0) {
			s = string.Format(s, _fields.Select(Resolve).ToArray());
		}
		if (!string.IsNullOrEmpty(_fmt)) {
			s = string.Format(_fmt, s);
		}
		GetComponent<Text>().text = s;
	}

	string Lookup(string obj, string key) {
		return langMgr.GetText(obj, key) ?? key;
	}

	string Resolve(string field) {
		int sep = field.IndexOf(COMP_SEP);
		if (field.StartsWith(COMP_MARK) && sep > 0) {
			return Lookup(field.Substring(1, sep - 1), field.Substring(sep + 1));
		}
		return field;
	}
}
