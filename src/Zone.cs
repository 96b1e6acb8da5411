/// <summary>
/// A group of rooms of a level; a room in a locked zone counts as locked for pathing.
/// </summary>
public class Zone {
}
