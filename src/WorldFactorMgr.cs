using System.Collections.Generic;
using Newtonsoft.Json;
using strange.extensions.injector.api;
using UnityEngine;

/// <summary>
/// A mode's world factors come from the JSON data file Data/WorldFactors/MODE in Resources, an
/// object mapping each factor to its values by difficulty. Factors the table leaves out keep
/// their value.
/// </summary>
public class WorldFactorMgr : IWorldFactorMgr {

    private const string PATH = "Data/WorldFactors/";

    [Inject]
    public IInjectionBinder injectionBinder { get; set; }

    public void SetDifficulty(int difficulty, string mode) {
        var table = JsonConvert.DeserializeFile<Dictionary<WorldFactor, float[]>>(Resources.Load(PATH + mode) as TextAsset);
        foreach(var pair in table)
            injectionBinder.GetInstance<ISettingWriter<float>>(pair.Key).val = pair.Value[difficulty];
    }
}
