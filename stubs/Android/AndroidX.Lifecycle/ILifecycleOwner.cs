// Stand-in for the Android host API (AndroidX.Lifecycle.ILifecycleOwner): a plain replacement holding only what the app calls; it does no device work.
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using System.Collections.Generic;
using System.Linq;
using System;

namespace AndroidX.Lifecycle;

public interface ILifecycleOwner : IJavaObject
{
	Lifecycle Lifecycle { get; }
}
