// Stand-in for the Android host API (Android.App.PendingIntentFlags): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.App;

[Flags]
public enum PendingIntentFlags { OneShot = 0x40000000, UpdateCurrent = 0x08000000, Immutable = 0x04000000 }
