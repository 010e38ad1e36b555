// Stand-in for the Android host API (Android.App.Result): a plain replacement holding only what the app calls; it does no device work.

namespace Android.App;

public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }
