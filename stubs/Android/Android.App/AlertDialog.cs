// Stand-in for the Android host API (Android.App.AlertDialog): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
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
	protected override View ViewRoot => base.ViewRoot ?? View;
	public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => m_buttons[whichButton] = (text, handler);
	public Android.Widget.Button GetButton(int whichButton)
	{
		if (!m_buttons.ContainsKey(whichButton)) return null;
		if (!m_buttonViews.TryGetValue(whichButton, out var b))
		{
			m_buttonViews[whichButton] = b = new Android.Widget.Button(Context) { Text = m_buttons[whichButton].Text };
			// The dialog's own listener: a Click handler the app adds replaces it, as on Android.
			b.SetOnClickListener(new ButtonListener(this, whichButton));
		}
		return b;
	}
	/// <summary>Presses a button: its handler runs, then the dialog is dismissed.</summary>
	public void ClickButton(int whichButton)
	{
		if (m_buttons.TryGetValue(whichButton, out var b)) b.Handler?.Invoke(this, new DialogClickEventArgs(whichButton));
		Dismiss();
	}
	sealed class ButtonListener : Java.Lang.Object, View.IOnClickListener
	{
		readonly AlertDialog m_dialog;
		readonly int m_which;
		public ButtonListener(AlertDialog dialog, int which) { m_dialog = dialog; m_which = which; }
		public void OnClick(View v) => m_dialog.ClickButton(m_which);
	}
	public class Builder : AlertDialogBuilder<Builder, AlertDialog>
	{
		public Builder(Context context) : base(new AlertDialog(context)) { }
		public Builder(Context context, int themeResId) : this(context) { }
	}
}
