// Stand-in for the Android host API (Android.Content.ContextWrapper): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System;

namespace Android.Content;

/// <summary>A context that hands its work to another one.</summary>
public class ContextWrapper : Context
{
	public ContextWrapper() { }
	public ContextWrapper(Context baseContext) { BaseContext = baseContext; }
	public ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public Context BaseContext { get; protected set; }
	protected virtual void AttachBaseContext(Context @base) { BaseContext = @base; }
}
