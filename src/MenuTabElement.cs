using UnityEngine;

/// <summary>
/// A menu's tab: a button element whose mark shows while its page is the one open.
/// </summary>
public class MenuTabElement : MenuButtonElement {
	[SerializeField] GameObject _selectedMark;

	public void Select(bool on) {
		if (_selectedMark != null) { _selectedMark.SetActive(on); }
	}
}
