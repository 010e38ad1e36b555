// Stand-in for the Android host API (Android.App.SearchableInfo): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using System.Collections.Generic;
using System;

namespace Android.App;

public class SearchableInfo : Java.Lang.Object
{
}
