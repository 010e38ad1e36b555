// Stand-in for the Android host API (Android.Text.TextChangedEventArgs): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;
using System;

namespace Android.Text;

public class TextChangedEventArgs : EventArgs
{
	public TextChangedEventArgs(Java.Lang.ICharSequence text, int start, int before, int after) { Text = text?.ToString() ?? ""; Start = start; BeforeCount = before; AfterCount = after; }
	public IEnumerable<char> Text { get; }
	public int Start { get; }
	public int BeforeCount { get; }
	public int AfterCount { get; }
}
