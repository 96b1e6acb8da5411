/// <summary>
/// An interface with no members, used only as a type.
/// </summary>
public interface IActor_Mediator {
}
