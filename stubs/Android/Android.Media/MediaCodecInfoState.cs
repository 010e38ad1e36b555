// Stand-in for the Android host API (Android.Media.MediaCodecInfoState): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum MediaCodecInfoState { TryAgainLater = -1, OutputFormatChanged = -2, OutputBuffersChanged = -3 }
