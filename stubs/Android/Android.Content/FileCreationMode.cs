// Stand-in for the Android host API (Android.Content.FileCreationMode): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Content;

public enum FileCreationMode { Private = 0, Append = 32768 }
