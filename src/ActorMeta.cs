/// <summary>
/// A choosable actor (a player ship): its name, which is also its language object, and its unlock
/// guid.
/// </summary>
public class ActorMeta {
    public string name;
    public string guid;
}
