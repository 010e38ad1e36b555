// Stand-in for the Android host API (Android.Widget.ScrollState): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Widget;

public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }
