// Stand-in for the Android host API (Android.Media.MediaExtractorSampleFlags): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Media;

[Flags]
public enum MediaExtractorSampleFlags { None = 0, Sync = 1, Encrypted = 2 }
