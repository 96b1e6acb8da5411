/// <summary>
/// One player's transforms, read through IGPlayerTransforms and written through IGPlayerTransformsWriter.
/// </summary>
public class GPlayerTransform : IGPlayerTransforms, IGPlayerTransformsWriter {
}
