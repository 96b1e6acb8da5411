using System;
using UnityEngine;

/// <summary>
/// The row prefabs a submenu builds its page from.
/// </summary>
[Serializable]
public class MenuStyle {
	public MenuButtonElement btn;
	/// <summary>Small and large buttons.</summary>
	public MenuButtonElement btnS;
	public MenuButtonElement btnL;
	public MenuBidirectionalApplyElement bidirA;
	public MenuSliderElement slider;
	public MenuLabelElement label;
	public GameObject divider;
}
