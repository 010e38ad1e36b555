// Stand-in for the Android host API (Android.Media.MediaExtractorSeekTo): a plain replacement holding only what the app calls; it does no device work.
using Android.Runtime;
using Java.Nio;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;

namespace Android.Media;

public enum MediaExtractorSeekTo { PreviousSync = 0, NextSync = 1, ClosestSync = 2 }
