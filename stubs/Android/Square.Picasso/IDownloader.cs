// Stand-in for the Android host API (Square.Picasso.IDownloader): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System;

namespace Square.Picasso;

public interface IDownloader : IJavaObject
{
}
