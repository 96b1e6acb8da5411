/// <summary>
/// Implements IAchievementMgr with a SetAchievement that ignores its argument and does nothing.
/// </summary>
public class DummyAchievementMgr : IAchievementMgr {

    public void SetAchievement(string cheevo) { }
}
