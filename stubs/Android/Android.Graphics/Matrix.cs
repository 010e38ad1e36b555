// Stand-in for the Android host API (Android.Graphics.Matrix): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Graphics;

/// <summary>A 3x3 affine transform kept as its values.</summary>
public class Matrix : Java.Lang.Object
{
	public float[] Values { get; } = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
	public void Reset() { float[] id = { 1, 0, 0, 0, 1, 0, 0, 0, 1 }; id.CopyTo(Values, 0); }
	public void SetValues(float[] values) => Array.Copy(values, Values, 9);
	public void GetValues(float[] values) => Array.Copy(Values, values, 9);
	public void SetTranslate(float dx, float dy) { Reset(); PostTranslate(dx, dy); }
	public void SetScale(float sx, float sy) { Reset(); PostScale(sx, sy); }
	public bool PostTranslate(float dx, float dy) => PostConcat(new float[] { 1, 0, dx, 0, 1, dy, 0, 0, 1 });
	public bool PostScale(float sx, float sy) => PostConcat(new float[] { sx, 0, 0, 0, sy, 0, 0, 0, 1 });
	public bool PostRotate(float degrees)
	{
		double r = degrees * System.Math.PI / 180; float c = (float)System.Math.Cos(r), s = (float)System.Math.Sin(r);
		return PostConcat(new float[] { c, -s, 0, s, c, 0, 0, 0, 1 });
	}
	public bool PreTranslate(float dx, float dy) => PreConcat(new float[] { 1, 0, dx, 0, 1, dy, 0, 0, 1 });
	public bool PreScale(float sx, float sy) => PreConcat(new float[] { sx, 0, 0, 0, sy, 0, 0, 0, 1 });
	public bool PostConcat(Matrix other) => PostConcat(other.Values);
	public bool PreConcat(Matrix other) => PreConcat(other.Values);
	bool PostConcat(float[] m) { Multiply(m, (float[])Values.Clone()); return true; }
	bool PreConcat(float[] m) { Multiply((float[])Values.Clone(), m); return true; }
	void Multiply(float[] a, float[] b)
	{
		for (int i = 0; i < 3; i++)
			for (int j = 0; j < 3; j++)
				Values[i * 3 + j] = a[i * 3] * b[j] + a[i * 3 + 1] * b[3 + j] + a[i * 3 + 2] * b[6 + j];
	}
	/// <summary>
	/// The third row is ignored here, with no divide by w, so perspective values set through
	/// SetValues have no effect; Android's mapPoints applies them.
	/// </summary>
	public void MapPoints(float[] pts)
	{
		for (int i = 0; i + 1 < pts.Length; i += 2)
		{
			float x = pts[i], y = pts[i + 1];
			pts[i] = Values[0] * x + Values[1] * y + Values[2];
			pts[i + 1] = Values[3] * x + Values[4] * y + Values[5];
		}
	}
}
