using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one text log.
/// </summary>
public class TextLogViewer : MonoBehaviour {
	[SerializeField] Text _text;

	public void SetLog(TextAsset log) {
		_text.text = log.text;
	}
}
