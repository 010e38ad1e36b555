// Stand-in for the Android host API (Android.Media.AudioSource): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum AudioSource { Default = 0, Mic = 1, Camcorder = 5 }
