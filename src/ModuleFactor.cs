/// <summary>
/// Module stats that perks scale on a chassis.
/// </summary>
public enum ModuleFactor {
}
