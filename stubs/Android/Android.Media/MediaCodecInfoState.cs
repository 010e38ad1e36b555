// Stand-in for the Android host API (Android.Media.MediaCodecInfoState): a plain replacement holding only what the app calls; it does no device work.
using Android.Runtime;
using Java.Nio;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;

namespace Android.Media;

public enum MediaCodecInfoState { TryAgainLater = -1, OutputFormatChanged = -2, OutputBuffersChanged = -3 }
