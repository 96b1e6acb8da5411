/// <summary>
/// Sets the world factors for a mode at a difficulty.
/// </summary>
public interface IWorldFactorMgr {
    void SetDifficulty(int difficulty, string mode);
}
