using System.Collections.Generic;

/// <summary>
/// The four local players' readers, in player order.
/// </summary>
public class Input_Model : IInput_Model {
    [Inject(PlayerID.ONE)] public IInputReader p1 { get; set; }
    [Inject(PlayerID.TWO)] public IInputReader p2 { get; set; }
    [Inject(PlayerID.THREE)] public IInputReader p3 { get; set; }
    [Inject(PlayerID.FOUR)] public IInputReader p4 { get; set; }

    public IEnumerable<IInputReader> readers {
        get { return new[] { p1, p2, p3, p4 }; }
    }
}
