/// <summary>
/// A chest in a room, which a player uses; a room lists its chests when first entered.
/// </summary>
public abstract class LootBox : UseableBase {
}
