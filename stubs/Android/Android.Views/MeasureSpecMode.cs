// Stand-in for the Android host API (Android.Views.MeasureSpecMode): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views;

public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }
