using System;
using UnityEngine;
using System.Collections.Generic;

// MMCurve that wraps around at the ends
[Serializable]
public class MMCurveSeamless : MMCurve
{
	public MMCurveSeamless(List<Vector2> keys) : base(keys)
	{
	}

	/// <summary>
	/// One full period on x; the curve is treated as defined on 0..1 and repeating.
	/// </summary>
	private static Vector2 wrapOffset = new Vector2(1f, 0f);

	public override void Update()
	{
		// need at least one key - first/last will be made to wrap
		if (keys.Count < 1)
		{
			throw new ArgumentException("MMCurveSeamless: Needs at least one key");
		}

		// add extra keys to make wrappiness work properly
		var seamlessKeys = new List<Vector2>();
		// Ghost keys one period before and after let the first and last segments bend smoothly
		// across the seam.
		seamlessKeys.Add(this.keys[this.keys.Count - 1] - wrapOffset);
		seamlessKeys.AddRange(this.keys);
		seamlessKeys.Add(this.keys[0] + wrapOffset);

		// create slopes
		float[] slopes = new float[seamlessKeys.Count];
		// With one real key both ghosts share its y, so the chord slopes are 0 and the curve is
		// flat.
		if (keys.Count == 1)
		{
			slopes[0] = HermiteInterpolator.ComputeSlopeLinear(seamlessKeys[0], seamlessKeys[1]);
			slopes[seamlessKeys.Count - 1] = HermiteInterpolator.ComputeSlopeLinear(seamlessKeys[seamlessKeys.Count - 2], seamlessKeys[seamlessKeys.Count - 1]);
		}
		else
		{
			// Reaches one key further round the wrap so the ghost's slope matches the slope at the
			// real key it copies.
			slopes[0] = HermiteInterpolator.ComputeSlope(this.keys[this.keys.Count - 2] - wrapOffset, seamlessKeys[0], seamlessKeys[1]);
			slopes[seamlessKeys.Count - 1] = HermiteInterpolator.ComputeSlope(seamlessKeys[seamlessKeys.Count - 2], seamlessKeys[seamlessKeys.Count - 1], this.keys[1] + wrapOffset);
		}

		for (int i = 1; i + 1 < seamlessKeys.Count; i++)
		{
			slopes[i] = HermiteInterpolator.ComputeSlope(seamlessKeys[i - 1], seamlessKeys[i], seamlessKeys[i + 1]);
		}

		// create interpolators
		interps = new HermiteInterpolator[seamlessKeys.Count - 1];
		for (int i = 0; i + 1 < seamlessKeys.Count; i++)
		{
			interps[i] = new HermiteInterpolator(seamlessKeys[i], seamlessKeys[i + 1], slopes[i], slopes[i + 1]);
		}
		// Need to compare not only for metric but also horizontal axis
		isDefault = keys.ContentsEqual(this.originalKeys);
	}

	// don't need to clamp X input to array bounds
	public override float Evaluate(float x)
	{
		int i = 0;
		// Index i is shifted by the leading ghost: interps[i] spans seamlessKeys[i]..[i + 1], i.e.
		// the ghost-or-key before keys[i] up to keys[i]. The bound stops at the last segment,
		// which ends at the trailing ghost.
		while (i < interps.Length - 1 && x > keys[i].x)
		{
			i++;
		}

		float y = interps[i].Evaluate(x);
		if (y < 0f)
		{
			y = 0f;
		}
		else if (y > 1f)
		{
			y = 1f;
		}

		return y;
	}

	// needs only one key to be seamless
	public override int GetMinKeys()
	{
		return 1;
	}

	public static MMCurveSeamless Linear(float startX, float startY, float endX, float endY)
	{
		return new MMCurveSeamless(new List<Vector2>
			{
				new Vector2(startX, startY),
				new Vector2(endX, endY),
			});
	}

	public static MMCurveSeamless Constant(float value)
	{
		return new MMCurveSeamless(new List<Vector2>
			{
				new Vector2(0.5f, value),
			});
	}
}
