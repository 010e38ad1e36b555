// Stand-in for the Android host API (Android.Runtime.JniHandleOwnership): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Runtime;

public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }
