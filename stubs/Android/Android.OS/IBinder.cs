// Stand-in for the Android host API (Android.OS.IBinder): a plain replacement holding only what the app calls; it does no device work.
using Android.Runtime;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System;

namespace Android.OS;

public interface IBinder : IJavaObject
{
}
