/// <summary>
/// Pickup setting keys that no ammo or module type names, used as binding names.
/// </summary>
public enum SPickups {
    HEALTH_SETTINGS
}
