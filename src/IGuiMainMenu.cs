using SL0;

/// <summary>
/// The main menu, as a rebinding menu inside it finds it.
/// </summary>
public interface IGuiMainMenu {
	void SetupRebindingMenu(RebindingMenu rm);
}
