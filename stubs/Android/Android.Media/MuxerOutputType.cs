// Stand-in for the Android host API (Android.Media.MuxerOutputType): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum MuxerOutputType { Mpeg4 = 0, Webm = 1, Mpeg = 0 }
