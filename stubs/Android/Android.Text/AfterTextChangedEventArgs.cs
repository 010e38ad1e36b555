// Stand-in for the Android host API (Android.Text.AfterTextChangedEventArgs): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Text;

public class AfterTextChangedEventArgs : EventArgs
{
	public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
	public IEditable Editable { get; }
}
