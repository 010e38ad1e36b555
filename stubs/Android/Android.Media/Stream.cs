// Stand-in for the Android host API (Android.Media.Stream): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public enum Stream { VoiceCall = 0, System = 1, Ring = 2, Music = 3 }
