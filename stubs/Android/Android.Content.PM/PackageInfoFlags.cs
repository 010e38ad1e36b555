// Stand-in for the Android host API (Android.Content.PM.PackageInfoFlags): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Runtime;
using Android.Views;
using System.Collections.Generic;
using System;

namespace Android.Content.PM;

[Flags]
public enum PackageInfoFlags { Activities = 1, MetaData = 128 }
