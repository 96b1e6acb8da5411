/// <summary>
/// What every source of damage shows: its tag.
/// </summary>
public interface IDamagerBase {
    string tag { get; }
}
