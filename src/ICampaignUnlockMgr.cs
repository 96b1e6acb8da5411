/// <summary>
/// Adds no members of its own to IUnlockablesMgr.
/// </summary>
public interface ICampaignUnlockMgr : IUnlockablesMgr {
}
