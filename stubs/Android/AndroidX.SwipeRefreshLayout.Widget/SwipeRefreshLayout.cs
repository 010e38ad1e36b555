// Stand-in for the Android host API (AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System;

namespace AndroidX.SwipeRefreshLayout.Widget;

/// <summary>A pull-to-refresh container; the host pulls with PerformRefresh.</summary>
public class SwipeRefreshLayout : ViewGroup
{
	IOnRefreshListener m_listener;
	public SwipeRefreshLayout(Context context) : base(context) { }
	public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public bool Refreshing { get; set; }
	public event EventHandler Refresh;
	public void SetOnRefreshListener(IOnRefreshListener listener) => m_listener = listener;
	public void SetColorSchemeResources(params int[] colorResIds) { }
	public void PerformRefresh() { Refreshing = true; m_listener?.OnRefresh(); Refresh?.Invoke(this, EventArgs.Empty); }
	public interface IOnRefreshListener : IJavaObject { void OnRefresh(); }
}
