/// <summary>
/// The inventory menu, as its subtiles' buttons reach it.
/// </summary>
public interface IGuiInventory {
	void Equip(IModule_Mediator module);
	void Dequip(IModule_Mediator module);
	void Drop(IModule_Mediator module);
}
