// Stand-in for the Android host API (Android.Views.InputMethods.ImeAction): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views.InputMethods;

public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }
