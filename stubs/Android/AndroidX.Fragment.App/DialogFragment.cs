// Stand-in for the Android host API (AndroidX.Fragment.App.DialogFragment): a plain replacement holding only what the app calls; it does no device work.

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using System;

namespace AndroidX.Fragment.App;

/// <summary>A fragment shown in its own dialog (OnCreateDialog), dismissed by its buttons or Dismiss.</summary>
public class DialogFragment : Fragment, IDialogInterface
{
	public DialogFragment() { }
	public DialogFragment(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public DialogFragment(int contentLayoutId) : base(contentLayoutId) { }
	public Dialog Dialog { get; private set; }
	public bool Cancelable { get; set; } = true;
	public bool ShowsDialog { get; set; } = true;
	public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();
	public int Show(FragmentTransaction transaction, string tag) => transaction.Add(this, tag).Commit();
	public void Dismiss() { if (FragmentManager != null) FragmentManager.BeginTransaction().Remove(this).Commit(); }
	public void DismissAllowingStateLoss() => Dismiss();
	void IDialogInterface.Cancel() => Dialog?.Cancel();
	public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Context);
	public virtual void OnDismiss(IDialogInterface dialog) { }
	public virtual void OnCancel(IDialogInterface dialog) { }
	/// <summary>
	/// Ignored in this stub, unlike AndroidX, which keeps the style and theme for the dialog it
	/// creates.
	/// </summary>
	public void SetStyle(int style, int theme) { }
	internal override void CreateView()
	{
		if (!ShowsDialog) { base.CreateView(); return; }
		Dialog = OnCreateDialog(null);
		var view = OnCreateView(LayoutInflater.From(Context), null, null);
		if (view != null) { Dialog.SetContentView(view); OnViewCreated(view, null); }
		Dialog.SetCancelable(Cancelable);
		Dialog.DismissEvent += DialogDismissed;
		Dialog.CancelEvent += (s, e) => OnCancel(Dialog);
	}
	void DialogDismissed(object sender, EventArgs e) { OnDismiss(Dialog); if (FragmentManager != null) Dismiss(); }
	public override void OnStart() { base.OnStart(); Dialog?.Show(); }
	internal override void DestroyView()
	{
		if (Dialog != null) { Dialog.DismissEvent -= DialogDismissed; Dialog.Dismiss(); }
		base.DestroyView();
	}
}
