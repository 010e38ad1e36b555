// Stand-in for the Android host API (Android.Content.DialogClickEventArgs): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Content;

public class DialogClickEventArgs : EventArgs
{
	public DialogClickEventArgs(int which) { Which = which; }
	public int Which { get; }
}
