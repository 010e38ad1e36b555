// Stand-in for the Android host API (_Microsoft.Android.Resource.Designer.Resource): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System;

namespace _Microsoft.Android.Resource.Designer;

/// <summary>The build's generated resource designer base: the app's Resource classes derive from it.</summary>
public class Resource
{
}
