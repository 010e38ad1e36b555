// Stand-in for the Android host API (Android.Media.MediaCodecBufferFlags): a plain replacement holding only what the app calls; it does no device work.
using Android.Runtime;
using Java.Nio;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;

namespace Android.Media;

[Flags]
public enum MediaCodecBufferFlags { None = 0, KeyFrame = 1, SyncFrame = 1, CodecConfig = 2, EndOfStream = 4, PartialFrame = 8 }
