// Stand-in for the Android host API (Android.Graphics.Path): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;
using System;

namespace Android.Graphics;

/// <summary>A path as the list of its steps (move, line, close, ...).</summary>
public class Path : Java.Lang.Object
{
	public List<string> Steps { get; } = new List<string>();
	public void MoveTo(float x, float y) => Steps.Add(FormattableString.Invariant($"M {x} {y}"));
	public void LineTo(float x, float y) => Steps.Add(FormattableString.Invariant($"L {x} {y}"));
	public void QuadTo(float x1, float y1, float x2, float y2) => Steps.Add(FormattableString.Invariant($"Q {x1} {y1} {x2} {y2}"));
	public void CubicTo(float x1, float y1, float x2, float y2, float x3, float y3) => Steps.Add(FormattableString.Invariant($"C {x1} {y1} {x2} {y2} {x3} {y3}"));
	public void AddArc(RectF oval, float startAngle, float sweepAngle) => Steps.Add(FormattableString.Invariant($"A {oval} {startAngle} {sweepAngle}"));
	public void Close() => Steps.Add("Z");
	public void Reset() => Steps.Clear();
	public override string ToString() => string.Join(" ", Steps);
}
