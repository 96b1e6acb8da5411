using UnityEngine;

/// <summary>
/// The screen shown while a level is made; loadPercent is the progress it shows, set by the
/// generator through SL0Wrapper.
/// </summary>
public class LoadingScreen : MonoBehaviour {
    public static float loadPercent;
}
