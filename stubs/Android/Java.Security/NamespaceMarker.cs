// Stand-in for the Android host API (Java.Security.NamespaceMarker): a plain replacement holding only what the app calls; it does no device work.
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

namespace Java.Security;

internal static class NamespaceMarker { }
