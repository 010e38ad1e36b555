// Stand-in for the Android host API (Android.Content.TrimMemory): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Content;

public enum TrimMemory { Complete = 80, Moderate = 60, Background = 40, UiHidden = 20, RunningCritical = 15, RunningLow = 10, RunningModerate = 5 }
