// Stand-in for the Android host API (Android.Graphics.Format): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

public enum Format { Opaque = -1, Transparent = -2, Translucent = -3, Rgba8888 = 1, Rgb565 = 4 }
