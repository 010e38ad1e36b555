// Stand-in for the Android host API (Android.Content.BroadcastReceiver): a plain replacement holding only what the app calls; it does no device work.
using Android.OS;
using Android.Runtime;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System;

namespace Android.Content;

/// <summary>Receives broadcast intents.</summary>
public abstract class BroadcastReceiver : Java.Lang.Object
{
	public abstract void OnReceive(Context context, Intent intent);
}
