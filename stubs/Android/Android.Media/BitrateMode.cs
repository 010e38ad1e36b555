// Stand-in for the Android host API (Android.Media.BitrateMode): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum BitrateMode { Cq = 0, Vbr = 1, Cbr = 2 }
