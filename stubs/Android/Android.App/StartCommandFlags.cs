// Stand-in for the Android host API (Android.App.StartCommandFlags): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.App;

[Flags]
public enum StartCommandFlags { Redelivery = 1, Retry = 2 }
