// Stand-in for the Android host API (Android.Media.MediaCodecConfigFlags): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Media;

[Flags]
public enum MediaCodecConfigFlags { None = 0, Encode = 1 }
