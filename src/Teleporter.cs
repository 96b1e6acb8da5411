/// <summary>
/// A teleporter in a room; an event room switches its teleporter on once the room is cleared. Used,
/// it sends its player to TeleportSignal.
/// </summary>
public class Teleporter : UseableBase {
    [Inject]
    public TeleportSignal teleport { get; set; }

    public override bool canUse {
        get { return true; }
    }

    public override UseableType type {
        get { return UseableType.NONE; }
    }

    protected override void OnUse(IPlayer_Mediator user) {
        teleport.Dispatch(user, GetComponentInParent<Room>());
    }
}
