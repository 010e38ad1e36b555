// Stand-in for the Android host API (Android.Content.IntentFilter): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;

namespace Android.Content;

public class IntentFilter : Java.Lang.Object
{
	public IntentFilter() { }
	public IntentFilter(string action) { Actions.Add(action); }
	public List<string> Actions { get; } = new List<string>();
	public void AddAction(string action) => Actions.Add(action);
}
