// Stand-in for the Android host API (Android.App.Dialog): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Views;
using System;

namespace Android.App;

/// <summary>A window over an activity: shown and dismissed, with its content view and listeners.</summary>
public class Dialog : Java.Lang.Object, IDialogInterface
{
	View m_content;
	public Dialog(Context context) { Context = context; }
	public Dialog(Context context, int themeResId) { Context = context; }
	public Context Context { get; }
	public Window Window { get; } = new Window();
	public bool IsShowing { get; private set; }
	public bool Cancelable { get; private set; } = true;
	public string Title { get; private set; }
	public View ContentView => m_content;
	public event EventHandler DismissEvent;
	public event EventHandler CancelEvent;
	public event EventHandler ShowEvent;
	/// <summary>Raised when any dialog is shown (for the host to show it).</summary>
	public static event EventHandler Shown;
	public virtual void SetTitle(int titleId) => Title = Context.GetString(titleId);
	public virtual void SetTitle(string title) => Title = title;
	public virtual void SetContentView(int layoutResID) => m_content = LayoutInflater.From(Context).Inflate(layoutResID, null);
	public virtual void SetContentView(View view) => m_content = view;
	public void SetCancelable(bool flag) => Cancelable = flag;
	public void SetCanceledOnTouchOutside(bool cancel) { }
	/// <summary>The views FindViewById searches: the content view (an AlertDialog's window also holds its own view).</summary>
	protected virtual View ViewRoot => m_content;
	public T FindViewById<T>(int id) where T : View => ViewRoot?.FindViewById<T>(id);
	public View FindViewById(int id) => ViewRoot?.FindViewById(id);
	public virtual void Show()
	{
		if (!IsShowing) { IsShowing = true; lock (s_shown) s_shown.Add(this); OnCreateContent(); ShowEvent?.Invoke(this, EventArgs.Empty); Shown?.Invoke(this, EventArgs.Empty); }
	}
	/// <summary>Builds the content before the first show (the AlertDialog builds its buttons here).</summary>
	protected virtual void OnCreateContent() { }
	public void Hide() { IsShowing = false; }
	static readonly System.Collections.Generic.List<Dialog> s_shown = new System.Collections.Generic.List<Dialog>();
	/// <summary>As the window manager removes a destroyed activity's windows: its dialogs are no longer shown.</summary>
	internal static void HideDialogsOf(Context owner)
	{
		lock (s_shown)
		{
			s_shown.RemoveAll(d => !d.IsShowing);
			foreach (var d in s_shown.FindAll(d => d.Context == owner)) { d.IsShowing = false; s_shown.Remove(d); }
		}
	}
	public virtual void Dismiss()
	{
		if (IsShowing) { IsShowing = false; DismissEvent?.Invoke(this, EventArgs.Empty); }
	}
	public virtual void Cancel() { CancelEvent?.Invoke(this, EventArgs.Empty); Dismiss(); }
	/// <summary>The back key: as on Android, it cancels only a cancelable dialog.</summary>
	public virtual void OnBackPressed() { if (Cancelable) Cancel(); }
}
