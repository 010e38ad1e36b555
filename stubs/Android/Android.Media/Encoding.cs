// Stand-in for the Android host API (Android.Media.Encoding): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum Encoding { Invalid = 0, Default = 1, Pcm16bit = 2, Pcm8bit = 3, PcmFloat = 4, Pcm = 2 }
