using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on a scrolled list's content and moves the list's vertical scrollbar so that a child of the
/// content is in view: 1 at the first active child (the top), 0 at the last.
/// </summary>
public class ScrollBarMgr : MonoBehaviour {
	[SerializeField] Scrollbar _scrollbar;

	/// <summary>A null child, or one that is not an active child of this list, leaves it as it is.</summary>
	public void ScrollToChild(Transform child) {
		if (child == null) { return; }
		int count = 0, index = -1;
		foreach (Transform t in transform) {
			if (!t.gameObject.activeSelf) { continue; }
			if (t == child) { index = count; }
			count++;
		}
		if (index < 0) { return; }
		_scrollbar.value = count > 1 ? 1f - (float)index / (count - 1) : 1f;
	}
}
