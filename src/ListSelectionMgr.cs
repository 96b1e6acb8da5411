/*
 * Wires explicit controller and keyboard navigation between the child Selectables in sibling
 * order. It runs on Awake and whenever the children change. A lone Selectable is left on automatic
 * navigation. The wrap flags decide whether the ends link round, and `_horizontal` chooses
 * left/right over up/down links.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class ListSelectionMgr : MonoBehaviour {
	void Awake () {
		Process();
	}
	void OnTransformChildrenChanged () {
		Process();
	}
	void Process () {
		Selectable[] sels = GetComponentsInChildren<Selectable>();
		// With no Selectables the loop below does nothing; with one, Automatic mode avoids
		// indexing a missing neighbour.
		if (sels.Length == 1) {
			Navigation n = sels[0].navigation;
			n.mode = Navigation.Mode.Automatic;
			sels[0].navigation = n;
			return;
		}

		// Sorting uses each Selectable's own sibling index, so the order matches the hierarchy for
		// direct children.
		sels = sels.OrderBy(a=>a.transform.GetSiblingIndex()).ToArray();

		int count = sels.Length;
		for (int i = 0; i < count; i++) {
			Navigation n = sels[i].navigation;
			n.mode = Navigation.Mode.Explicit;

			bool isFirst = i == 0;
			bool isLast = i == count-1;
			Selectable sNext = null; 	// figure out what next one is
			Selectable sPrev = null; 	// figure out what prev one is

			// With three items and both wraps on, item 0's previous is item 2 and item 2's next is
			// item 0.
			if (isFirst) {
				sNext = sels[i+1];
				if (_wrapFirst) {
					sPrev = sels[count-1];
				} else {
					sPrev = null;
				}
			} else if (isLast) {
				sPrev = sels[i-1];
				if (_wrapLast) {
					sNext = sels[0];
				} else {
					sNext = null;
				}
			} else {
				sNext = sels[i+1];
				sPrev = sels[i-1];
			}
			
			if (_horizontal) {
				n.selectOnRight = sNext;
				n.selectOnLeft = sPrev;
			} else {
				n.selectOnDown = sNext;
				n.selectOnUp = sPrev;
			}
			
			// Navigation is a struct, so the edited copy must be assigned back to take effect.
			sels[i].navigation = n;
		}
	}

	[SerializeField]
	private bool _wrapLast = true;

	[SerializeField]
	private bool _wrapFirst = true;

	[SerializeField, Tooltip("Off for vertical list")]
	private bool _horizontal = false;
}
