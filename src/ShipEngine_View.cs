/// <summary>
/// An engine as its prefab sets it: how hard it thrusts and turns, how its ship slows without
/// thrust, and what boosting does.
/// </summary>
public class ShipEngine_View : Module_View {
    public override ModuleType moduleType { get { return ModuleType.ENGINE; } }

    /// <summary>Speed gained a second at full thrust on an axis.</summary>
    public float acceleration = 20f;
    /// <summary>The ship's drag: at 0 it coasts once thrust stops, the higher the sooner it stops.</summary>
    public float drag = 1f;
    /// <summary>Degrees a second at a full turn on an axis.</summary>
    public float turnRate = 90f;
    /// <summary>Thrust while boosting, as a factor of acceleration.</summary>
    public float boostFactor = 2f;
    /// <summary>The view's zoom factor while boosting, and the seconds the zoom takes.</summary>
    public float boostFov = 1.2f;
    public float boostFovTime = 0.5f;
}
