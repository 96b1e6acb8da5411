/// <summary>
/// Kinds of useable object.
/// </summary>
public enum UseableType {
    NONE
}
