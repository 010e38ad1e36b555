// Stand-in for the Android host API (Android.Media.MediaCodecBufferFlags): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Media;

[Flags]
public enum MediaCodecBufferFlags { None = 0, KeyFrame = 1, SyncFrame = 1, CodecConfig = 2, EndOfStream = 4, PartialFrame = 8 }
