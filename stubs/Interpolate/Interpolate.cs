// Stand-in for the Interpolate easing script asset (outside code, not served by any registry): the
// easings compute for real; only the ones the game names.
using System;

public enum EaseType {
    EaseInOutQuad,
    EaseOutQuad,
    EaseOutCubic,
    EaseInOutCubic,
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
            case EaseType.EaseOutQuad: return EaseOutQuad;
            case EaseType.EaseOutCubic: return EaseOutCubic;
            case EaseType.EaseInOutCubic: return EaseInOutCubic;
            default: throw new ArgumentOutOfRangeException(nameof(type));
        }
    }

    /// <summary>The eased fraction for a fraction t of the way (0 to 1).</summary>
    public static float EaseStateless(EaseFunction ease, float t) { return ease(0f, 1f, t, 1f); }

    /// <summary>The eased value from start to end for a fraction t of the way; from 1 on, end itself.</summary>
    public static float EaseStateless(EaseFunction ease, float start, float end, float t) {
        return t >= 1f ? end : ease(start, end - start, t, 1f);
    }

    /// <summary>Starts fast and slows down to the end.</summary>
    static float EaseOutQuad(float start, float distance, float elapsedTime, float duration) {
        float t = Math.Min(elapsedTime, duration) / duration;
        return -distance * t * (t - 2f) + start;
    }

    /// <summary>Starts fast and slows down to the end, more sharply than EaseOutQuad.</summary>
    static float EaseOutCubic(float start, float distance, float elapsedTime, float duration) {
        float t = Math.Min(elapsedTime, duration) / duration - 1f;
        return distance * (t * t * t + 1f) + start;
    }

    /// <summary>Speeds up over the first half and slows down over the second, more sharply than EaseInOutQuad.</summary>
    static float EaseInOutCubic(float start, float distance, float elapsedTime, float duration) {
        float t = Math.Min(elapsedTime, duration) / (duration / 2f);
        if (t < 1f) return distance / 2f * t * t * t + start;
        t -= 2f;
        return distance / 2f * (t * t * t + 2f) + start;
    }

    /// <summary>Speeds up over the first half and slows down over the second.</summary>
    static float EaseInOutQuad(float start, float distance, float elapsedTime, float duration) {
        float t = Math.Min(elapsedTime, duration) / (duration / 2f);
        if (t < 1f) return distance / 2f * t * t + start;
        t -= 1f;
        return -distance / 2f * (t * (t - 2f) - 1f) + start;
    }
}
