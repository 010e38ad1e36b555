// Stand-in for the Android host API (Android.Widget.Orientation): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Widget;

public enum Orientation { Horizontal = 0, Vertical = 1 }
