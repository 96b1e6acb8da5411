/// <summary>
/// Keeps the graphics settings applied and saved.
/// </summary>
public interface IPerfMgr {
}
