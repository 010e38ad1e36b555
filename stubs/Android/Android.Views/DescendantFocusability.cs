// Stand-in for the Android host API (Android.Views.DescendantFocusability): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Android.Views;

public enum DescendantFocusability { BeforeDescendants = 131072, AfterDescendants = 262144, BlockDescendants = 393216 }
