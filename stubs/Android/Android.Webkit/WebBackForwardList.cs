// Stand-in for the Android host API (Android.Webkit.WebBackForwardList): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Runtime;
using Android.Views;
using System.Collections.Generic;
using System;

namespace Android.Webkit;

public class WebBackForwardList : Java.Lang.Object
{
}
