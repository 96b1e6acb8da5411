/*
 * Unit tests for Setting change notification, Blackboard's two stores, MMCurve and MMCurveSeamless
 * evaluation, and Qualifier intensity weighting, all built directly without a scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ValueTests {
    [Fact]
    public void SettingNotifiesEveryListenerOnEachSet() {
        var s = new Setting<int>();
        var a = new List<int>();
        var b = new List<int>();
        s.onChange.AddListener(a.Add);
        s.onChange.AddListener(b.Add);
        // Setting the same value twice still notifies, and Update notifies once more, so each
        // listener gets three 3s.
        s.val = 3;
        s.val = 3;
        s.Update();
        Assert.Equal(new[] { 3, 3, 3 }, a);
        Assert.Equal(a, b);
    }

    [Fact]
    public void BlackboardKeepsPermsApartFromFields() {
        var bb = new Blackboard();
        bb.Put("alert", true);
        // The perm store is separate from fields, so the same key holds true in one and "perm" in
        // the other.
        bb.PutPerm("alert", "perm");
        // Removing a missing key has no effect.
        bb.Remove("missing");
        Assert.Equal(true, bb.Fetch("alert"));
        bb.Remove("alert");
        Assert.Null(bb.Fetch("alert"));
        bb.Put("target", 1);
        // Clear drops fields only; perms survive.
        bb.Clear();
        Assert.Null(bb.Fetch("target"));
        Assert.Equal("perm", bb.FetchPerm("alert"));
        Assert.Null(bb.FetchPerm("target"));
    }

    [Fact]
    public void MMCurveHoldsItsEndsClampsToUnitAndTracksDefault() {
        var line = MMCurve.Linear(0f, 0f, 1f, 1f);
        Assert.Equal(0.25f, line.Evaluate(0.25f), 5);
        // Inputs outside 0..1 return the end values.
        Assert.Equal(1f, line.Evaluate(3f), 5);
        Assert.Equal(0f, line.Evaluate(-3f), 5);

        var steep = new MMCurve(new List<Vector2> { new Vector2(0f, 0f), new Vector2(1f, 2f) });
        // The line would reach 1.5 at 0.75, but the output is clamped to 1.
        Assert.Equal(1f, steep.Evaluate(0.75f), 5);

        Assert.True(line.isDefault);
        line.keys[1] = new Vector2(1f, 0.5f);
        // isDefault and the evaluation change only after Update; with the end at (1, 0.5), 0.5
        // gives 0.25.
        line.Update();
        Assert.False(line.isDefault);
        Assert.Equal(0.25f, line.Evaluate(0.5f), 5);
        line.keys[1] = new Vector2(1f, 1f);
        line.Update();
        Assert.True(line.isDefault);
    }

    [Fact]
    public void MMCurveSlopesFollowTheirComments() {
        // The weighted harmonic mean of chords 1 and 3 over equal gaps lies between them.
        Assert.Equal(1.5f, MMCurve.HermiteInterpolator.ComputeSlope(new Vector2(0f, 0f), new Vector2(1f, 1f), new Vector2(2f, 4f)), 5);
        // Chords of +1 and -1 have opposite signs, so the slope is 0.
        Assert.Equal(0f, MMCurve.HermiteInterpolator.ComputeSlope(new Vector2(0f, 0f), new Vector2(1f, 1f), new Vector2(2f, 0f)));
        var peak = new MMCurve(new List<Vector2> { new Vector2(0f, 0f), new Vector2(0.5f, 0.8f), new Vector2(1f, 0f) });
        // Near the 0.8 key the curve does not overshoot it.
        Assert.True(peak.Evaluate(0.45f) <= 0.8f && peak.Evaluate(0.55f) <= 0.8f);
        Assert.Equal(0.8f, peak.Evaluate(0.5f), 5);
    }

    [Fact]
    public void MMCurveSeamlessWrapsAroundItsEnds() {
        Assert.Equal(0.3f, MMCurveSeamless.Constant(0.3f).Evaluate(0.9f), 5);
        var wave = new MMCurveSeamless(new List<Vector2> { new Vector2(0.25f, 1f), new Vector2(0.75f, 0f) });
        // With keys at 0.25 (1) and 0.75 (0) wrapping, 0.05 and 0.45 lie equally far from the
        // peak, so they give the same value.
        Assert.Equal(wave.Evaluate(0.05f), wave.Evaluate(0.45f), 4);
        // Both ends sit midway between the 0.75 key and the wrapped 1.25 key, giving 0.5.
        Assert.Equal(0.5f, wave.Evaluate(0f), 4);
        Assert.Equal(0.5f, wave.Evaluate(1f), 4);
    }

    [Fact]
    public void QualifierWeighsShadowsMidtonesHighlightsAndCurves() {
        var q = new Qualifier { intensity = 2f };
        var grey = new MMColor(0.5f, 0.5f, 0.5f);
        q.shadows = 0f;
        // Before enabled is set true, GetIntensity returns 1 whatever the intensity and weights.
        Assert.Equal(1f, q.GetIntensity(grey));

        q.enabled = true;
        q.midtones = 2f;
        q.highlights = 4f;
        // At luma 0.5 the weights are shadows 0.25, midtones 0.5, highlights 0.25.
        Assert.Equal(2f * (0.25f * 0f + 0.5f * 2f + 0.25f * 4f), q.GetIntensity(grey), 4);

        q.shadows = q.midtones = q.highlights = 1f;
        q.redCurve.keys[0] = new Vector2(0f, 0f);
        q.redCurve.Update();
        // With all weights at 1 and the red curve's first key moved to (0, 0), grey yields
        // intensity 2 times 0.5.
        Assert.Equal(2f * 0.5f, q.GetIntensity(grey), 4);
    }
}
