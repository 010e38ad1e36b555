// Stand-in for the Android host API (Android.Runtime.PreserveAttribute): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Runtime;

[AttributeUsage(AttributeTargets.All)]
public sealed class PreserveAttribute : Attribute
{
	public bool AllMembers { get; set; }
}
