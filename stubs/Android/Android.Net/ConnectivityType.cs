// Stand-in for the Android host API (Android.Net.ConnectivityType): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Net;

public enum ConnectivityType { Mobile = 0, Wifi = 1, Ethernet = 9 }
