// Stand-in for the Android host API (Android.Media.AudioTrackState): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum AudioTrackState { Uninitialized = 0, Initialized = 1, NoStaticData = 2 }
