// Stand-in for the Android host API (Android.Media.MediaCodecListKind): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum MediaCodecListKind { RegularCodecs = 0, AllCodecs = 1 }
