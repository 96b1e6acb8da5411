/// <summary>
/// A mob's health and maximum health, both readable and writable.
/// </summary>
public interface IAIChassis_Model {
    float health { get; set; }
    float maxHealth { get; set; }
}
