/// <summary>
/// Holds a mob's current and maximum health as plain settable values.
/// </summary>
public class AIChassis_Model : IAIChassis_Model {
    public float health { get; set; }
    public float maxHealth { get; set; }
}
