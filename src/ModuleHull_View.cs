public class ModuleHull_View : Module_View {
    public override ModuleType moduleType { get { return ModuleType.HULL; } }
    /// <summary>Set on armour a mob has shed, so that its own side's fire hurts it too.</summary>
    public bool teamDamage;
}
