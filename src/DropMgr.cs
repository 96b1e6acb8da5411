/// <summary>
/// Implements IDropMgr, which has no members, so it holds nothing.
/// </summary>
public class DropMgr : IDropMgr {
}
