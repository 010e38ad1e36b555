// Stand-in for the Android host API (Android.Widget.ToastLength): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Widget;

public enum ToastLength { Short = 0, Long = 1 }
