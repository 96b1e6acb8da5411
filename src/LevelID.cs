/// <summary>
/// Names a level; the main menu only names the type in an event alias.
/// </summary>
public class LevelID {
}
