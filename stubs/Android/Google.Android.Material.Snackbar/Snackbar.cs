// Stand-in for the Android host API (Google.Android.Material.Snackbar.Snackbar): a plain replacement holding only what the app calls; it does no device work.

using Android.Graphics;
using Android.Views;
using System.Collections.Generic;
using System;

namespace Google.Android.Material.Snackbar;

/// <summary>A message bar with an optional action; shown ones are kept for the host.</summary>
public class Snackbar : Java.Lang.Object
{
	public const int LengthIndefinite = -2, LengthShort = -1, LengthLong = 0;
	static readonly List<Snackbar> s_shown = new List<Snackbar>();
	Snackbar(View view, string text, int duration) { View = view; Text = text; Duration = duration; }
	public View View { get; }
	public string Text { get; private set; }
	public int Duration { get; }
	public string ActionText { get; private set; }
	public bool IsShown { get; private set; }
	Action<View> m_action;
	public static IReadOnlyList<Snackbar> Shown { get { lock (s_shown) return s_shown.ToArray(); } }
	public static Snackbar Make(View view, string text, int duration) => new Snackbar(view, text, duration);
	public static Snackbar Make(View view, int resId, int duration) => new Snackbar(view, view.Context.GetString(resId), duration);
	public Snackbar SetAction(string text, Action<View> action) { ActionText = text; m_action = action; return this; }
	public Snackbar SetActionTextColor(Color color) => this;
	public Snackbar SetText(string text) { Text = text; return this; }
	public void Show() { IsShown = true; lock (s_shown) s_shown.Add(this); }
	public void Dismiss() { IsShown = false; lock (s_shown) s_shown.Remove(this); }
	/// <summary>Taps the action: it runs and the bar goes.</summary>
	public void PerformAction() { m_action?.Invoke(View); Dismiss(); }
}
