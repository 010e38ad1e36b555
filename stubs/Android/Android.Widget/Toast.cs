// Stand-in for the Android host API (Android.Widget.Toast): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using System.Collections.Generic;
using System.Linq;

namespace Android.Widget;

/// <summary>A short message; shown ones are kept for the host to read.</summary>
public class Toast : Java.Lang.Object
{
	static readonly List<string> s_shown = new List<string>();
	Toast(string text) { Text = text; }
	public string Text { get; }
	/// <summary>The texts of the toasts shown, oldest first.</summary>
	public static IReadOnlyList<string> Shown { get { lock (s_shown) return s_shown.ToList(); } }
	public static Toast MakeText(Context context, string text, [GeneratedEnum] ToastLength duration) => new Toast(text);
	public static Toast MakeText(Context context, int resId, [GeneratedEnum] ToastLength duration) => new Toast(context.GetString(resId));
	public void Show() { lock (s_shown) s_shown.Add(Text); }
}
