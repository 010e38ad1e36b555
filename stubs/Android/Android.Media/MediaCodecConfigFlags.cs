// Stand-in for the Android host API (Android.Media.MediaCodecConfigFlags): a plain replacement holding only what the app calls; it does no device work.
using Android.Runtime;
using Java.Nio;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;

namespace Android.Media;

[Flags]
public enum MediaCodecConfigFlags { None = 0, Encode = 1 }
