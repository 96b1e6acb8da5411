/*
 * Builds a smooth curve through 2D keys from cubic Hermite segments and evaluates it, clamping x
 * to the key range and the result to 0..1. The constructor copies the keys into originalKeys and
 * calls Update, which derives one slope per key and one HermiteInterpolator per neighbouring pair.
 * Update must run again after keys change, and it resets isDefault by comparing keys with that
 * copy.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// mostly identical to AnimationCurve (except for infinities), but serialized properly (i.e. at all) so it can be configured in the inspector
[Serializable]
public class MMCurve
{
	public List<Vector2> keys;

	[SerializeField] protected List<Vector2> originalKeys;

	[SerializeField] protected HermiteInterpolator[] interps;
	public bool isDefault = true;

	public MMCurve(List<Vector2> keys)
	{
		this.keys = keys;
		this.originalKeys = new List<UnityEngine.Vector2> ();
		foreach (Vector2 k in keys) {
			originalKeys.Add (k);
		}
		Update();
	}

	public virtual void Update()
	{
		// need at least two keys
		if (keys.Count < 2)
		{
			throw new ArgumentException("MMCurve: Not enough control keys provided (must be >= 2)");
		}

		// create slopes
		float[] slopes = new float[keys.Count];
		slopes[0] = HermiteInterpolator.ComputeSlopeLinear(keys[0], keys[1]);
		slopes[keys.Count - 1] = HermiteInterpolator.ComputeSlopeLinear(keys[keys.Count - 2], keys[keys.Count - 1]);

		for (int i = 1; i + 1 < keys.Count; i++)
		{
			// Interior keys take their slope from both neighbours, while the two end keys use
			// their single secant, so a two-key curve is a straight line.
			slopes[i] = HermiteInterpolator.ComputeSlope(keys[i - 1], keys[i], keys[i + 1]);
		}

		// create interpolators
		interps = new HermiteInterpolator[keys.Count - 1];
		for (int i = 0; i + 1 < keys.Count; i++)
		{
			interps[i] = new HermiteInterpolator(keys[i], keys[i + 1], slopes[i], slopes[i + 1]);
		}
		// Need to compare not only for metric but also horizontal axis
		isDefault = keys.ContentsEqual(this.originalKeys);
	}

	public virtual float Evaluate(float x)
	{
		if (x < keys[0].x)
		{
			x = keys[0].x;
		}
		else if (x > keys[keys.Count - 1].x)
		{
			x = keys[keys.Count - 1].x;
		}

		int i = 1;
		// With key x values 0, 0.5 and 1 there are two interpolators: x = 0.7 passes keys[1].x, i
		// becomes 2 and stops at interps.Length, so interps[1] is used.
		while (i < interps.Length && x > keys[i].x)
		{
			i++;
		}

		float y = interps[i - 1].Evaluate(x);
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

	public virtual int GetMinKeys()
	{
		return 2;
	}

	public static MMCurve Linear(float startX, float startY, float endX, float endY)
	{
		return new MMCurve(new List<Vector2>
			{
				new Vector2(startX, startY),
				new Vector2(endX, endY),
			});
	}

	[Serializable]
	public class HermiteInterpolator
	{
		[SerializeField] private float coef_a;
		[SerializeField] private float coef_b;
		[SerializeField] private float coef_c;
		[SerializeField] private float coef_d;
		[SerializeField] private float diff_x;

		public HermiteInterpolator(Vector2 p1, Vector2 p2, float y1, float y2)
		{
			float length_x = p2.x - p1.x;
			float mid_slope = (p2.y - p1.y) / length_x;

			// With p1 = (0,0), p2 = (1,1) and both slopes 1, mid_slope is 1, coef_a and coef_b
			// become 0, and the cubic reduces to y = x.
			coef_a = (y1 + y2 - 2f * mid_slope) / (length_x * length_x);
			coef_b = (3f * mid_slope - 2f * y1 - y2) / length_x;
			coef_c = y1;
			coef_d = p1.y;
			diff_x = p1.x;
		}

		public static float ComputeSlope(Vector2 p0, Vector2 p1, Vector2 p2)
		{
			float diff_left = p1.x - p0.x;
			float diff_right = p2.x - p1.x;
			float diff_ctr_left = (p1.y - p0.y) / diff_left;
			float diff_right_ctr = (p2.y - p1.y) / diff_right;

			// A key gets slope 0 unless both secants share a sign, so peaks, troughs and flat runs
			// stay flat; secants 1 and 2 over unit spacing give a = 3, b = 1.5, w = 6 / 4.5 ≈
			// 1.33.
			if (diff_ctr_left * diff_right_ctr > 0f)
			{
				float a_numer = 2f * diff_right + diff_left;
				float a_denom = diff_ctr_left;
				float b_numer = diff_right + 2f * diff_left;
				float b_denom = diff_right_ctr;

				float a = a_numer / a_denom;
				float b = b_numer / b_denom;

				float w = 3f * (diff_left + diff_right) / (a + b);
				return w;
			}
			else
			{
				return 0f;
			}
		}

		public static float ComputeSlopeLinear(Vector2 p1, Vector2 p2)
		{
			return (p2.y - p1.y) / (p2.x - p1.x);
		}

		public float Evaluate(float x)
		{
			x -= diff_x;

			float x2 = x * x;
			float x3 = x2 * x;
			return coef_a * x3 + coef_b * x2 + coef_c * x + coef_d;
		}
	}

}
