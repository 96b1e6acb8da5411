/*
 * Computes a per-colour weight: when enabled it starts from intensity, optionally scales it by a
 * shadows/midtones/highlights blend driven by the colour's luma, then multiplies in each curve
 * whose isDefault flag is cleared. When disabled the weight is 1.
 */
using System;
using UnityEngine;

[Serializable]
public class Qualifier
{
	public bool enabled;
	[SerializeField] private bool smhActive;

	public float intensity = 1f;

	public MMCurve lumaCurve = MMCurve.Linear(0, 1, 1, 1);
	public MMCurve satCurve = MMCurve.Linear(0, 1, 1, 1);
	public MMCurveSeamless hueCurve = MMCurveSeamless.Constant(1);
	public MMCurve redCurve = MMCurve.Linear(0, 1, 1, 1);
	public MMCurve greenCurve = MMCurve.Linear(0, 1, 1, 1);
	public MMCurve blueCurve = MMCurve.Linear(0, 1, 1, 1);

	[SerializeField] private float shadowsLevel = 1f;
	[SerializeField] private float midtonesLevel = 1f;
	[SerializeField] private float highlightsLevel = 1f;

	public float shadows
	{
		get { return shadowsLevel; }
		set
		{
			shadowsLevel = value;
			UpdateSMH();
		}
	}

	public float midtones
	{
		get { return midtonesLevel; }
		set
		{
			midtonesLevel = value;
			UpdateSMH();
		}
	}

	public float highlights
	{
		get { return highlightsLevel; }
		set
		{
			highlightsLevel = value;
			UpdateSMH();
		}
	}

	/// <summary>
	/// smhActive is stored so GetIntensity can skip the blend, and it is refreshed only through the
	/// three property setters.
	/// </summary>
	private void UpdateSMH()
	{
		this.smhActive = (shadowsLevel != 1f || midtonesLevel != 1f || highlightsLevel != 1f);
	}

	public float GetIntensity(MMColor color)
	{
		if (!this.enabled) {
			return 1;
		}

		float intensity = this.intensity;
		float luma = color.GetLuma();

		if (smhActive)
		{
			float lumaSq = luma * luma;

			// x^2
			float wHigh = lumaSq;

			// -2x^2 + 2x
			float wMid = (-2f * lumaSq + 2f * luma);

			// x^2 - 2x + 1 = (x - 1) ^ 2 = (1 - x) ^ 2
			float wShad = lumaSq - 2f * luma + 1f;

			// The three weights sum to 1 for any luma; at luma 0.5 they are 0.25 shadows, 0.5
			// midtones and 0.25 highlights, so levels all at 1 leave intensity unchanged.
			intensity *= wHigh * highlightsLevel + wMid * midtonesLevel + wShad * shadowsLevel;
		}

		// Curves still marked default are skipped; the starting curves here all evaluate to 1
		// anyway.
		if (!lumaCurve.isDefault) {
			intensity *= this.lumaCurve.Evaluate (luma);
		}

		if (!satCurve.isDefault) {
			intensity *= this.satCurve.Evaluate (color.GetSaturation (luma));
		}

		if (!hueCurve.isDefault) {
			intensity *= this.hueCurve.Evaluate (color.GetChroma ().normalizedHue);
		}

		if (!redCurve.isDefault) {
			intensity *= this.redCurve.Evaluate (color.r);
		}

		if (!greenCurve.isDefault) {
			intensity *= this.greenCurve.Evaluate (color.g);
		}

		if (!blueCurve.isDefault) {
			intensity *= this.blueCurve.Evaluate (color.b);
		}

		return intensity;
	}
}
