// Stand-in for the Android host API (Android.Media.MediaExtractorSeekTo): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum MediaExtractorSeekTo { PreviousSync = 0, NextSync = 1, ClosestSync = 2 }
