// Stand-in for the Android host API (Android.Graphics.Paint): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

/// <summary>How to draw: colour, stroke, text settings. Text is measured as 0.6 em a character.</summary>
public class Paint : Java.Lang.Object
{
	public Paint() { }
	public Paint(PaintFlags flags) { AntiAlias = flags.HasFlag(PaintFlags.AntiAlias); }
	/// <summary>
	/// The copy constructor here skips Typeface, Shader, PathEffect, ColorFilter, StrokeCap,
	/// StrokeJoin, FilterBitmap and Dither, which Android's copy constructor carries over.
	/// </summary>
	public Paint(Paint paint) { Color = paint.Color; StrokeWidth = paint.StrokeWidth; AntiAlias = paint.AntiAlias; TextSize = paint.TextSize; TextAlign = paint.TextAlign; m_style = paint.m_style; }
	Style m_style = Style.Fill;
	public Color Color { get; set; } = Color.Black;
	public int Alpha { get => Color.A; set => Color = new Color(Color.R, Color.G, Color.B, (byte)value); }
	public float StrokeWidth { get; set; }
	public bool AntiAlias { get; set; }
	public bool FilterBitmap { get; set; }
	public bool Dither { get; set; }
	public float TextSize { get; set; } = 12f;
	public Align TextAlign { get; set; } = Align.Left;
	public Cap StrokeCap { get; set; } = Cap.Butt;
	public Join StrokeJoin { get; set; } = Join.Miter;
	public Typeface Typeface { get; private set; }
	public Shader Shader { get; private set; }
	public PathEffect PathEffect { get; private set; }
	public ColorFilter ColorFilter { get; set; }
	public Style GetStyle() => m_style;
	public void SetStyle(Style style) => m_style = style;
	public void SetARGB(int a, int r, int g, int b) => Color = new Color(r, g, b, a);
	public Shader SetShader(Shader shader) => Shader = shader;
	public PathEffect SetPathEffect(PathEffect effect) => PathEffect = effect;
	public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;
	public float MeasureText(string text) => (text?.Length ?? 0) * TextSize * 0.6f;
	public void GetTextBounds(string text, int start, int end, Rect bounds) => bounds.Set(0, (int)-TextSize, (int)MeasureText(text.Substring(start, end - start)), 0);
	public enum Style { Fill = 0, Stroke = 1, FillAndStroke = 2 }
	public enum Align { Left = 0, Center = 1, Right = 2 }
	public enum Cap { Butt = 0, Round = 1, Square = 2 }
	public enum Join { Miter = 0, Round = 1, Bevel = 2 }
}
