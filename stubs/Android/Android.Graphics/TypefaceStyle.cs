// Stand-in for the Android host API (Android.Graphics.TypefaceStyle): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }
