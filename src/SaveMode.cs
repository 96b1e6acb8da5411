/// <summary>
/// Whether a chassis is saved to and spawned from the save, or from its prefab.
/// </summary>
public enum SaveMode {
    SAVE,
    PREFAB
}
