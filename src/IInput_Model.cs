using System.Collections.Generic;

/// <summary>
/// The readers that are read each frame.
/// </summary>
public interface IInput_Model {
    IEnumerable<IInputReader> readers { get; }
}
