public class ShipEngine_View : Module_View {
    public override ModuleType moduleType { get { return ModuleType.ENGINE; } }
}
