/// <summary>
/// A value handed back out of a generation coroutine, which cannot return one.
/// </summary>
public class Boxed {
    public object otherValue;
    public bool boolValue;
}
