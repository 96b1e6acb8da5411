/// <summary>
/// Sets one achievement, named by the string it is given.
/// </summary>
public interface IAchievementMgr {
    void SetAchievement(string cheevo);
}
