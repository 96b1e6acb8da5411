using strange.extensions.signal.impl;

/// <summary>
/// Read face of a Setting: the value and the signal sent on each assignment.
/// </summary>
public interface ISetting<T> {
    T val { get; }
    Signal<T> onChange { get; }
}
