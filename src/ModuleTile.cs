using UnityEngine;

/// <summary>
/// A button of the inventory list standing for one module; highlighted shows its highlight object.
/// </summary>
public class ModuleTile : UIInteractable {
	[SerializeField] GameObject _highlight;

	public IModule_Mediator module { get; set; }
	public bool hasModule { get { return module != null; } }

	public bool highlighted {
		get { return _highlight.activeSelf; }
		set { _highlight.SetActive(value); }
	}
}
