using System.Collections.Generic;

/// <summary>
/// The model of a chassis, as its modules see it: the factors that perks set on its modules, as
/// fractions (0.3 for +30%).
/// </summary>
public interface IChassis_Model {
    Dictionary<ModuleFactor, float> factors { get; }
}
