// Stand-in for the Android host API (Android.Net.ConnectivityType): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Runtime;
using Android.Views;
using System.Collections.Generic;
using System;

namespace Android.Net;

public enum ConnectivityType { Mobile = 0, Wifi = 1, Ethernet = 9 }
