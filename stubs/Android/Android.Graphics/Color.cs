// Stand-in for the Android host API (Android.Graphics.Color): a plain replacement holding only what the app calls; it does no device work.

using System.Globalization;
using System;

namespace Android.Graphics;

/// <summary>An ARGB colour.</summary>
public struct Color : IEquatable<Color>
{
	public Color(int argb) { m_argb = argb; }
	public Color(byte r, byte g, byte b) : this(Pack(255, r, g, b)) { }
	public Color(byte r, byte g, byte b, byte a) : this(Pack(a, r, g, b)) { }
	public Color(int r, int g, int b) : this(Pack(255, r, g, b)) { }
	public Color(int r, int g, int b, int a) : this(Pack(a, r, g, b)) { }
	int m_argb;
	public byte A { get => (byte)(m_argb >> 24); set => m_argb = Pack(value, R, G, B); }
	public byte R { get => (byte)(m_argb >> 16); set => m_argb = Pack(A, value, G, B); }
	public byte G { get => (byte)(m_argb >> 8); set => m_argb = Pack(A, R, value, B); }
	public byte B { get => (byte)m_argb; set => m_argb = Pack(A, R, G, value); }
	public int ToArgb() => m_argb;
	public static Color Black => new Color(unchecked((int)0xff000000));
	public static Color White => new Color(unchecked((int)0xffffffff));
	public static Color Transparent => new Color(0);
	public static Color Red => new Color(unchecked((int)0xffff0000));
	public static Color Green => new Color(unchecked((int)0xff00ff00));
	public static Color Blue => new Color(unchecked((int)0xff0000ff));
	public static Color Gray => new Color(unchecked((int)0xff888888));
	public static Color DarkGray => new Color(unchecked((int)0xff444444));
	public static Color LightGray => new Color(unchecked((int)0xffcccccc));
	public static Color Yellow => new Color(unchecked((int)0xffffff00));
	public static Color Argb(int alpha, int red, int green, int blue) => new Color(Pack(alpha, red, green, blue));
	public static Color Rgb(int red, int green, int blue) => Argb(255, red, green, blue);
	static int Pack(int alpha, int red, int green, int blue) => (alpha & 255) << 24 | (red & 255) << 16 | (green & 255) << 8 | (blue & 255);
	public static int GetAlphaComponent(int color) => (color >> 24) & 255;
	public static int GetRedComponent(int color) => (color >> 16) & 255;
	public static int GetGreenComponent(int color) => (color >> 8) & 255;
	public static int GetBlueComponent(int color) => color & 255;
	/// <summary>Reads #RGB, #ARGB, #RRGGBB or #AARRGGBB.</summary>
	public static Color ParseColor(string colorString)
	{
		var s = colorString?.Trim() ?? throw new Java.Lang.IllegalArgumentException("Unknown color");
		if (!s.StartsWith("#") || !uint.TryParse(s.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v))
			throw new Java.Lang.IllegalArgumentException("Unknown color");
		switch (s.Length)
		{
			case 4: case 5:
				// "#RGB" and "#ARGB" are accepted here, though Android rejects them; each digit is
				// multiplied by 17, so "#f80" gives 0xffff8800.
				uint a = s.Length == 5 ? (v >> 12) & 15 : 15, r = (v >> 8) & 15, g = (v >> 4) & 15, b = v & 15;
				return new Color(unchecked((int)((a * 17) << 24 | (r * 17) << 16 | (g * 17) << 8 | b * 17)));
			case 7: return new Color(unchecked((int)(0xff000000 | v)));
			case 9: return new Color(unchecked((int)v));
			// Named colours such as "red" fall through to here and throw in this stub, although
			// Android's parseColor accepts a fixed list of names.
			default: throw new Java.Lang.IllegalArgumentException("Unknown color");
		}
	}
	public static implicit operator int(Color c) => c.m_argb;
	public bool Equals(Color other) => m_argb == other.m_argb;
	public override bool Equals(object obj) => obj is Color c && Equals(c);
	public override int GetHashCode() => m_argb;
	public static bool operator ==(Color a, Color b) => a.m_argb == b.m_argb;
	public static bool operator !=(Color a, Color b) => a.m_argb != b.m_argb;
	public override string ToString() => "#" + ((uint)m_argb).ToString("x8");
}
