/// <summary>
/// Kinds of damage, keys of the damage tables in DamageEvent and of the damagers' modifiers.
/// </summary>
public enum DamageType {
}
