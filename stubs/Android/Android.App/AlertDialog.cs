// Stand-in for the Android host API (Android.App.AlertDialog): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using System.Collections.Generic;
using System;

namespace Android.App;

/// <summary>A dialog with a title, a message or view, and up to three buttons.</summary>
public class AlertDialog : Dialog
{
	readonly Dictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> m_buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
	readonly Dictionary<int, Android.Widget.Button> m_buttonViews = new Dictionary<int, Android.Widget.Button>();
	protected AlertDialog(Context context) : base(context) { }
	public string Message { get; private set; }
	public View View { get; private set; }
	/// <summary>The buttons set (Positive -1, Negative -2, Neutral -3) with their texts.</summary>
	public IReadOnlyDictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons => m_buttons;
	public void SetMessage(string message) => Message = message;
	public void SetView(View view) => View = view;
	public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => m_buttons[whichButton] = (text, handler);
	public Android.Widget.Button GetButton(int whichButton)
	{
		if (!m_buttons.ContainsKey(whichButton)) return null;
		if (!m_buttonViews.TryGetValue(whichButton, out var b))
		{
			m_buttonViews[whichButton] = b = new Android.Widget.Button(Context) { Text = m_buttons[whichButton].Text };
			b.Click += (s, e) => ClickButton(whichButton);
		}
		return b;
	}
	/// <summary>Presses a button: its handler runs, then the dialog is dismissed.</summary>
	public void ClickButton(int whichButton)
	{
		if (m_buttons.TryGetValue(whichButton, out var b)) b.Handler?.Invoke(this, new DialogClickEventArgs(whichButton));
		Dismiss();
	}
	public class Builder : Java.Lang.Object
	{
		readonly AlertDialog m_dialog;
		public Builder(Context context) { m_dialog = new AlertDialog(context); }
		public Builder(Context context, int themeResId) : this(context) { }
		public Context Context => m_dialog.Context;
		public Builder SetTitle(string title) { m_dialog.SetTitle(title); return this; }
		public Builder SetTitle(int titleId) { m_dialog.SetTitle(titleId); return this; }
		public Builder SetMessage(string message) { m_dialog.SetMessage(message); return this; }
		public Builder SetMessage(int messageId) { m_dialog.SetMessage(Context.GetString(messageId)); return this; }
		public Builder SetView(View view) { m_dialog.SetView(view); return this; }
		public Builder SetView(int layoutResId) { m_dialog.SetView(LayoutInflater.From(Context).Inflate(layoutResId, null)); return this; }
		public Builder SetCancelable(bool cancelable) { m_dialog.SetCancelable(cancelable); return this; }
		public Builder SetIcon(int iconId) => this;
		public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { m_dialog.SetButton(-1, text, handler); return this; }
		public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(Context.GetString(textId), handler);
		public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { m_dialog.SetButton(-2, text, handler); return this; }
		public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(Context.GetString(textId), handler);
		public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { m_dialog.SetButton(-3, text, handler); return this; }
		public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton(Context.GetString(textId), handler);
		public AlertDialog Create() => m_dialog;
		public AlertDialog Show() { m_dialog.Show(); return m_dialog; }
	}
}
