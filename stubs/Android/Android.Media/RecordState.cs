// Stand-in for the Android host API (Android.Media.RecordState): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum RecordState { Stopped = 1, Recording = 3 }
