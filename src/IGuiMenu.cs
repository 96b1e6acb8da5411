using SL0;

/// <summary>
/// A tabbed menu, as a rebinding menu inside it finds it.
/// </summary>
public interface IGuiMenu {
	void SetupRebindingMenu(RebindingMenu rm);
}
