// Stand-in for the Android host API (Android.Media.ChannelOut): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Media;

[Flags]
public enum ChannelOut { Default = 1, FrontLeft = 4, FrontRight = 8, Mono = 4, Stereo = 12 }
