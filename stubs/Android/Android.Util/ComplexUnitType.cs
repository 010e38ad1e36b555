// Stand-in for the Android host API (Android.Util.ComplexUnitType): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Util;

public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3 }
