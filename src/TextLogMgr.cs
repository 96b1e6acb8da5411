using System.Linq;
using UnityEngine;

/// <summary>
/// The text logs; each entry's path is its text file in Resources.
/// </summary>
public class TextLogMgr : ManagerBase, ITextLogMgr {
    protected override string SUB_PATH { get { return "TextLogs"; } }
    protected override UnlockCat _unlockCategory { get { return UnlockCat.TEXT; } }

    [Inject]
    public IUnlockMgr unlockMgr { get; set; }

    /// <summary>
    /// True when the player has unlocked every log of the table.
    /// </summary>
    public bool allLogsFound {
        get {
            foreach (PrefabMeta log in prefabs.Values) {
                if (!unlockMgr.IsUnlocked(_unlockCategory, log.guid)) return false;
            }
            return true;
        }
    }

    public TextAsset GetLog(int i) {
        return Resources.Load<TextAsset>(prefabs.Values.ElementAt(i).path);
    }
}
