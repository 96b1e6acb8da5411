/// <summary>
/// Implements IActionQ, which declares no members, so it carries no state.
/// </summary>
public class ActionQ : IActionQ {
}
