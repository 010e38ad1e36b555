// Stand-in for the Android host API (Java.Lang.Runnable): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Java.Lang;

/// <summary>Runs a delegate as a host runnable.</summary>
public class Runnable : Object, IRunnable
{
	readonly Action m_action;
	public Runnable() { }
	public Runnable(Action action) { m_action = action; }
	public virtual void Run() => m_action?.Invoke();
}
