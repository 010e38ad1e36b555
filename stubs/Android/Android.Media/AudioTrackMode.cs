// Stand-in for the Android host API (Android.Media.AudioTrackMode): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum AudioTrackMode { Static = 0, Stream = 1 }
