// Stand-in for the Android host API (Android.OS.ThreadPriority): a plain replacement holding only what the app calls; it does no device work.

namespace Android.OS;

public enum ThreadPriority { Default = 0, Background = 10, Foreground = -2, Display = -4, UrgentDisplay = -8, Audio = -16, UrgentAudio = -19 }
