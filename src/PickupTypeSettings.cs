using System;

/// <summary>
/// Designer-set look of one kind of pickup.
/// </summary>
[Serializable]
public class PickupTypeSettings {
}
