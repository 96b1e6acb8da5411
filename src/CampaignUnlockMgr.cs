/// <summary>
/// The campaigns.
/// </summary>
public class CampaignUnlockMgr : ManagerBase, ICampaignUnlockMgr {
    /// <summary>
    /// Campaign entries come from the Campaigns sub-path, under the CAMPAIGN unlock category.
    /// </summary>
    protected override string SUB_PATH { get { return "Campaigns"; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.CAMPAIGN; } }
}
