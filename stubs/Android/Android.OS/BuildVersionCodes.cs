// Stand-in for the Android host API (Android.OS.BuildVersionCodes): a plain replacement holding only what the app calls; it does no device work.

namespace Android.OS;

public enum BuildVersionCodes { Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33, UpsideDownCake = 34 }
