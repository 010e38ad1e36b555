// Stand-in for the Android host API (Android.Media.Option): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum Option { PreviousSync = 0, NextSync = 1, ClosestSync = 2, Closest = 3 }
