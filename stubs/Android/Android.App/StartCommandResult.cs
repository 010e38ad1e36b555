// Stand-in for the Android host API (Android.App.StartCommandResult): a plain replacement holding only what the app calls; it does no device work.

namespace Android.App;

public enum StartCommandResult { Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }
