/*
 * Holds a value per ModuleFactor; the dictionary starts empty.
 */
using System.Collections.Generic;

public class Player_Model : IPlayer_Model {
    public Dictionary<ModuleFactor, float> factors { get; } = new Dictionary<ModuleFactor, float>();
}
