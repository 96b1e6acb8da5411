/// <summary>
/// The environment theme of a room or level; each has its own fog colour.
/// </summary>
public enum Biome {
    STATION,
    CAVERN,
    FOUNDRY
}
