// Stand-in for the Android host API (Android.OS.ThreadPriority): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System;

namespace Android.OS;

public enum ThreadPriority { Default = 0, Background = 10, Foreground = -2, Display = -4, UrgentDisplay = -8, Audio = -16, UrgentAudio = -19 }
