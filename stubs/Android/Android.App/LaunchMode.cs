// Stand-in for the Android host API (Android.App.LaunchMode): a plain replacement holding only what the app calls; it does no device work.

namespace Android.App;

public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
