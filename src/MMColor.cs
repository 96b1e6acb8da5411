using UnityEngine;

/// <summary>
/// An RGB colour with the measures the Qualifier weighs: Rec. 709 luma, saturation against a
/// luma, and chroma with its hue on 0..1.
/// </summary>
public struct MMColor {
    public float r;
    public float g;
    public float b;

    public MMColor(float r, float g, float b) {
        this.r = r;
        this.g = g;
        this.b = b;
    }

    public struct Chroma {
        public float chroma;
        public float normalizedHue;
    }

    public float GetLuma() {
        return 0.2126f * r + 0.7152f * g + 0.0722f * b;
    }

    /// <summary>
    /// Chroma over the largest chroma possible at this luma, as HSL saturation does with lightness.
    /// </summary>
    public float GetSaturation(float luma) {
        float range = 1f - Mathf.Abs(2f * luma - 1f);
        return range <= 0f ? 0f : Mathf.Clamp01(GetChroma().chroma / range);
    }

    public Chroma GetChroma() {
        float max = Mathf.Max(r, Mathf.Max(g, b));
        float min = Mathf.Min(r, Mathf.Min(g, b));
        float c = max - min;
        float h = 0f;
        if (c > 0f) {
            if (max == r) {
                h = ((g - b) / c) % 6f;
            } else if (max == g) {
                h = (b - r) / c + 2f;
            } else {
                h = (r - g) / c + 4f;
            }
        }
        h /= 6f;
        return new Chroma { chroma = c, normalizedHue = h < 0f ? h + 1f : h };
    }
}
