/// <summary>
/// An item module's view, whose module type is always ITEM.
/// </summary>
public class ModuleItem_View : Module_View {
    public override ModuleType moduleType { get { return ModuleType.ITEM; } }
}
