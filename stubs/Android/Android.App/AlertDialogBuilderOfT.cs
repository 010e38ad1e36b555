// Stand-in for the Android host API (Android.App.AlertDialogBuilderOfT): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Views;
using System;

namespace Android.App;

/// <summary>Builds an alert dialog: title, message or view, buttons.</summary>
public abstract class AlertDialogBuilder<TBuilder, TDialog> : Java.Lang.Object where TBuilder : AlertDialogBuilder<TBuilder, TDialog> where TDialog : AlertDialog
{
	readonly TDialog m_dialog;
	protected AlertDialogBuilder(TDialog dialog) { m_dialog = dialog; }
	TBuilder Self => (TBuilder)this;
	public Context Context => m_dialog.Context;
	public TBuilder SetTitle(string title) { m_dialog.SetTitle(title); return Self; }
	public TBuilder SetTitle(int titleId) { m_dialog.SetTitle(titleId); return Self; }
	public TBuilder SetMessage(string message) { m_dialog.SetMessage(message); return Self; }
	public TBuilder SetMessage(int messageId) { m_dialog.SetMessage(Context.GetString(messageId)); return Self; }
	public TBuilder SetView(View view) { m_dialog.SetView(view); return Self; }
	public TBuilder SetView(int layoutResId) { m_dialog.SetView(LayoutInflater.From(Context).Inflate(layoutResId, null)); return Self; }
	public TBuilder SetCancelable(bool cancelable) { m_dialog.SetCancelable(cancelable); return Self; }
	/// <summary>
	/// The icon id is ignored in this stub and nothing is set, unlike Android, where SetIcon shows
	/// that drawable in the dialog's title area.
	/// </summary>
	public TBuilder SetIcon(int iconId) => Self;
	public TBuilder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { m_dialog.SetButton(-1, text, handler); return Self; }
	public TBuilder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(Context.GetString(textId), handler);
	public TBuilder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => SetPositiveButton(text, Handler(listener));
	public TBuilder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { m_dialog.SetButton(-2, text, handler); return Self; }
	public TBuilder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(Context.GetString(textId), handler);
	public TBuilder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => SetNegativeButton(text, Handler(listener));
	public TBuilder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { m_dialog.SetButton(-3, text, handler); return Self; }
	public TBuilder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton(Context.GetString(textId), handler);
	public TBuilder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener) => SetNeutralButton(text, Handler(listener));
	EventHandler<DialogClickEventArgs> Handler(IDialogInterfaceOnClickListener listener) => listener == null ? null : (s, e) => listener.OnClick(m_dialog, e.Which);
	/// <summary>
	/// Create returns the one dialog this builder has been editing all along, unlike Android, where
	/// each Create call builds a new AlertDialog from the stored settings.
	/// </summary>
	public TDialog Create() => m_dialog;
	public TDialog Show() { m_dialog.Show(); return m_dialog; }
}
