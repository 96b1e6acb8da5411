// Stand-in for the Interpolate easing script asset (outside code, not served by any registry): the
// easings compute for real; only the ones the game names.
using System;

public enum EaseType {
    EaseInOutQuad,
}

public static class Interpolate {
    /// <summary>
    /// Value after elapsedTime of duration, going from start to start + distance; elapsedTime
    /// past duration gives the end value.
    /// </summary>
    public delegate float EaseFunction(float start, float distance, float elapsedTime, float duration);

    public static EaseFunction Ease(EaseType type) {
        switch (type) {
            case EaseType.EaseInOutQuad: return EaseInOutQuad;
            default: throw new ArgumentOutOfRangeException(nameof(type));
        }
    }

    /// <summary>Speeds up over the first half and slows down over the second.</summary>
    static float EaseInOutQuad(float start, float distance, float elapsedTime, float duration) {
        float t = Math.Min(elapsedTime, duration) / (duration / 2f);
        if (t < 1f) return distance / 2f * t * t + start;
        t -= 1f;
        return -distance / 2f * (t * (t - 2f) - 1f) + start;
    }
}
