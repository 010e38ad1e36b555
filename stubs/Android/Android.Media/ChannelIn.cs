// Stand-in for the Android host API (Android.Media.ChannelIn): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Media;

[Flags]
public enum ChannelIn { Default = 1, Mono = 16, Stereo = 12 }
