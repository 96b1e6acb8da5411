using System;

/// <summary>
/// The generator's settings for every biome: the scale of the finished level, how hard it tries
/// not to repeat a room layout, and the pathnode grid laid in each room.
/// </summary>
[Serializable]
public class SUBGEN2Config {
    public float worldScale = 1f;
    public int usedRoomCheckIterations = 10;
    /// <summary>Spacing of the pathnode grid, in world units.</summary>
    public float pathnodeGridSize = 4f;
    public float pathnodeSize = 1f;
    /// <summary>Reach of a room's exit pathnodes, in grid steps.</summary>
    public float pathnodeLinkSize = 1.5f;
}
