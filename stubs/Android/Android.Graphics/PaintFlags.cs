// Stand-in for the Android host API (Android.Graphics.PaintFlags): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Graphics;

[Flags]
public enum PaintFlags { AntiAlias = 1, FilterBitmap = 2, Dither = 4 }
