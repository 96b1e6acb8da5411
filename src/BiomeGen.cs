/// <summary>
/// The generator of one biome's rooms; generation gives each room it places a reference to it.
/// </summary>
public class BiomeGen {
}
