/// <summary>
/// Spawns ammo, nanite and health drops.
/// </summary>
public class AmmoDropUtil : IDropSpawner {
}
