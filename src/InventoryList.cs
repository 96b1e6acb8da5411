/*
 * Holds a scrolling list of module tiles. `AddItems` reparents each new tile under the list and
 * hooks its selection so the scroll bar follows it. `Enable` and `Disable` switch the canvas group
 * and every active child control together. `Highlight` marks the tiles whose modules are passed in
 * and scrolls to the earliest one in sibling order.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using System.Linq;
using System;

[RequireComponent(typeof(CanvasGroup))]
public class InventoryList : MonoBehaviour {
	/// <summary>
	/// Only tiles in this list get the scroll listener and take part in highlighting.
	/// </summary>
	List<ModuleTile> _items = new List<ModuleTile>();

	CanvasGroup _group;
	CanvasGroup group {
		get {
			if (_group == null) {
				_group = GetComponent<CanvasGroup>();
			}
			return _group;
		}
	}

	bool _highlighted = false;

	ScrollBarMgr _scroll;
	ScrollBarMgr scroll {
		get {
			if (_scroll == null) {
				_scroll = GetComponent<ScrollBarMgr>();
			}
			return _scroll;
		}
	}

	public void AddItems (ModuleTile[] items) {
		foreach(ModuleTile it in items) {
			// A tile already present is skipped, so its listener is never added twice.
			if (!_items.Contains(it)) {
				_items.Add(it);
				it.transform.SetParent(transform, false);
				it.onSelect.AddListener(ScrollToItem);
			}	
		}
	}
	void ScrollToItem (UIInteractable uii) {
		scroll.ScrollToChild(uii.transform);
	}

	/// <summary>
	/// Removal only stops tracking and drops the listener; the tile keeps its parent and is not
	/// destroyed.
	/// </summary>
	public void RemoveItems (ModuleTile[] items) {
		foreach(ModuleTile it in items) {
			if (_items.Contains(it)) {
				_items.Remove(it);
				it.onSelect.RemoveListener(ScrollToItem);
			}
		}
	}
	public void Disable () {
		group.interactable = false;
		// Inactive children are not found here, so they keep their previous interactable state.
		foreach(UIInteractable it in GetComponentsInChildren<UIInteractable>()) {
			it.interactable = false;
		}
	}
	public void Enable () {
		group.interactable = true;
		foreach(UIInteractable it in GetComponentsInChildren<UIInteractable>()) {
			it.interactable = true;
		}
	}
	/// <summary>
	/// Any earlier highlight is cleared first, so passing null or omitting the list just removes
	/// highlights.
	/// </summary>
	public void Highlight (List<IModule_Mediator> parts = null) {
		if (_highlighted) {
			// disable highlight
			foreach (ModuleTile it in _items) {
				it.highlighted = false;
				_highlighted = false;
			}
		}

		if (parts != null) {
			// construct cache
			Dictionary<IModule_Mediator, ModuleTile> cache = new Dictionary<IModule_Mediator, ModuleTile>();
			foreach (ModuleTile it in _items) {
				if (it.hasModule) {
					// Each module may sit on at most one tile; Dictionary.Add throws on a repeated
					// key.
					cache.Add(it.module, it);
				}
			}

			// enable highlight
			int min = 999;
			// Tracks the tile with the lowest sibling index. If tiles at indices 5 and 2 are
			// highlighted, the scroll targets index 2. If no listed part has a tile, null is
			// passed to ScrollToChild.
			Transform first = null;
			foreach (IModule_Mediator im in parts) {
				if (cache.ContainsKey(im)) {
					ModuleTile mod = cache[im];
					if (mod.transform.GetSiblingIndex() < min) {
						min = mod.transform.GetSiblingIndex();
						first = mod.transform;
					}
					mod.highlighted = true;
					_highlighted = true;
				}
			}
			scroll.ScrollToChild(first);
		}
	}
}
