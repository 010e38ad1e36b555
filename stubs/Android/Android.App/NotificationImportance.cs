// Stand-in for the Android host API (Android.App.NotificationImportance): a plain replacement holding only what the app calls; it does no device work.

namespace Android.App;

public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4 }
