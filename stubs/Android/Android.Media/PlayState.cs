// Stand-in for the Android host API (Android.Media.PlayState): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum PlayState { Stopped = 1, Paused = 2, Playing = 3 }
