// Stand-in for the Android host API (Java.Nio.FileNio.NamespaceMarker): a plain replacement holding only what the app calls; it does no device work.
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

namespace Java.Nio.FileNio;

internal static class NamespaceMarker { }
