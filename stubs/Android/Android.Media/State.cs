// Stand-in for the Android host API (Android.Media.State): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum State { Uninitialized = 0, Initialized = 1 }
