// Stand-in for the Android host API (Android.Content.PM.PackageInfoFlags): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Content.PM;

[Flags]
public enum PackageInfoFlags { Activities = 1, MetaData = 128 }
