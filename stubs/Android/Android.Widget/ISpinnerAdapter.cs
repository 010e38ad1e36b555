// Stand-in for the Android host API (Android.Widget.ISpinnerAdapter): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Android.Widget;

public interface ISpinnerAdapter : IAdapter
{
}
