// Stand-in for the Android host API (Android.Graphics.Canvas): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;
using System.Globalization;
using System;

namespace Android.Graphics;

/// <summary>
/// A drawing surface that records each drawing call (with the transform in force) instead of
/// painting pixels; the calls are read back from <see cref="Operations"/>.
/// </summary>
public class Canvas : Java.Lang.Object
{
	readonly Stack<float[]> m_saved = new Stack<float[]>();
	readonly Matrix m_matrix = new Matrix();
	public Canvas() { }
	public Canvas(Bitmap bitmap) { Bitmap = bitmap; }
	public Bitmap Bitmap { get; private set; }
	public int Width => Bitmap?.Width ?? 0;
	public int Height => Bitmap?.Height ?? 0;
	public Matrix Matrix => m_matrix;
	/// <summary>Each drawing call as text: its name, then its arguments.</summary>
	public List<string> Operations { get; } = new List<string>();
	public void SetBitmap(Bitmap bitmap) => Bitmap = bitmap;
	void Add(string op) => Operations.Add(op);
	static string F(float v) => v.ToString("0.###", CultureInfo.InvariantCulture);
	static string P(Paint p) => p == null ? "" : " " + p.Color + " " + p.GetStyle() + " w" + F(p.StrokeWidth);
	public int Save() { m_saved.Push((float[])m_matrix.Values.Clone()); return m_saved.Count; }
	public void Restore() { if (m_saved.Count > 0) m_matrix.SetValues(m_saved.Pop()); }
	public void Translate(float dx, float dy) => m_matrix.PreTranslate(dx, dy);
	public void Scale(float sx, float sy) => m_matrix.PreScale(sx, sy);
	public void Concat(Matrix matrix) => m_matrix.PreConcat(matrix);
	public void DrawColor(Color color) => Add("Color " + color);
	/// <summary>Clear wipes what was drawn; any other mode is recorded like DrawColor.</summary>
	public void DrawColor(Color color, PorterDuff.Mode mode)
	{
		if (mode == PorterDuff.Mode.Clear) Operations.Clear();
		else Add("Color " + color + " " + mode);
	}
	public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) => Add("Line " + Pts(startX, startY, stopX, stopY) + P(paint));
	public void DrawRect(float left, float top, float right, float bottom, Paint paint) => Add("Rect " + Pts(left, top, right, bottom) + P(paint));
	public void DrawRect(RectF rect, Paint paint) => DrawRect(rect.Left, rect.Top, rect.Right, rect.Bottom, paint);
	public void DrawRect(Rect rect, Paint paint) => DrawRect(rect.Left, rect.Top, rect.Right, rect.Bottom, paint);
	public void DrawOval(RectF oval, Paint paint) => Add("Oval " + Pts(oval.Left, oval.Top, oval.Right, oval.Bottom) + P(paint));
	public void DrawOval(float left, float top, float right, float bottom, Paint paint) => DrawOval(new RectF(left, top, right, bottom), paint);
	public void DrawCircle(float cx, float cy, float radius, Paint paint) => Add("Circle " + Pts(cx, cy) + " r" + F(radius) + P(paint));
	public void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) => Add("Arc " + Pts(oval.Left, oval.Top, oval.Right, oval.Bottom) + " " + F(startAngle) + " " + F(sweepAngle) + P(paint));
	public void DrawPath(Path path, Paint paint) => Add("Path " + path + P(paint));
	public void DrawText(string text, float x, float y, Paint paint) => Add("Text \"" + text + "\" " + Pts(x, y) + P(paint));
	public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) => Add("Bitmap " + bitmap?.Width + "x" + bitmap?.Height + " " + Pts(left, top));
	public void DrawBitmap(Bitmap bitmap, Rect src, RectF dst, Paint paint) => Add("Bitmap " + bitmap?.Width + "x" + bitmap?.Height + " " + Pts(dst.Left, dst.Top, dst.Right, dst.Bottom));
	public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) => DrawBitmap(bitmap, src, new RectF(dst), paint);
	public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint) => Add("Bitmap " + bitmap?.Width + "x" + bitmap?.Height + " m");
	/// <summary>Points mapped through the current transform.</summary>
	string Pts(params float[] pts)
	{
		var p = (float[])pts.Clone();
		m_matrix.MapPoints(p);
		return string.Join(" ", Array.ConvertAll(p, F));
	}
}
