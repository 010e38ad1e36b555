// Stand-in for the Android host API (Android.Content.ActivityFlags): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Content;

[Flags]
public enum ActivityFlags
{
	NoHistory = 0x40000000, SingleTop = 0x20000000, NewTask = 0x10000000, ClearTop = 0x04000000,
	LaunchedFromHistory = 0x00100000, NewDocument = 0x00080000, ClearTask = 0x00008000, GrantReadUriPermission = 0x00000001,
}
