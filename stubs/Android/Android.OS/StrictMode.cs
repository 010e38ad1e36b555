// Stand-in for the Android host API (Android.OS.StrictMode): a plain replacement holding only what the app calls; it does no device work.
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

namespace Android.OS;

/// <summary>Developer checks: accepted, nothing is checked.</summary>
public static class StrictMode
{
	public static void SetVmPolicy(VmPolicy policy) { }
	public sealed class VmPolicy : Java.Lang.Object
	{
		public sealed class Builder : Java.Lang.Object
		{
			public Builder DetectActivityLeaks() => this;
			public Builder DetectAll() => this;
			public Builder PenaltyLog() => this;
			public VmPolicy Build() => new VmPolicy();
		}
	}
}
