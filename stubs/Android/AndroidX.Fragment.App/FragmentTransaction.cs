// Stand-in for the Android host API (AndroidX.Fragment.App.FragmentTransaction): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;
using System.Linq;
using System;

namespace AndroidX.Fragment.App;

/// <summary>Adds, replaces and removes fragments; committing applies the changes at once.</summary>
public class FragmentTransaction : Java.Lang.Object
{
	readonly FragmentManager m_manager;
	readonly List<Action> m_ops = new List<Action>();
	string m_backStackName;
	bool m_addToBackStack;
	internal FragmentTransaction(FragmentManager manager) { m_manager = manager; }
	public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
	public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { m_ops.Add(() => m_manager.AddFragment(fragment, containerViewId, tag)); return this; }
	public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);
	public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);
	public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
	{
		m_ops.Add(() => { foreach (var f in m_manager.Fragments.Where(f => f.ContainerId == containerViewId).ToList()) m_manager.RemoveFragment(f); m_manager.AddFragment(fragment, containerViewId, tag); });
		return this;
	}
	public FragmentTransaction Remove(Fragment fragment) { m_ops.Add(() => m_manager.RemoveFragment(fragment)); return this; }
	public FragmentTransaction Show(Fragment fragment) { m_ops.Add(() => fragment.IsHidden = false); return this; }
	/// <summary>
	/// Only the flag changes, unlike AndroidX, which also hides the fragment's view and calls
	/// OnHiddenChanged.
	/// </summary>
	public FragmentTransaction Hide(Fragment fragment) { m_ops.Add(() => fragment.IsHidden = true); return this; }
	public FragmentTransaction Detach(Fragment fragment) => Remove(fragment);
	public FragmentTransaction AddToBackStack(string name) { m_addToBackStack = true; m_backStackName = name; return this; }
	public FragmentTransaction SetTransition(int transit) => this;
	public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
	public FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;
	/// <summary>
	/// Every operation runs at once, whereas AndroidX queues a commit to run later; the result is
	/// always 0, where AndroidX returns the back stack entry's id, or a negative number when
	/// AddToBackStack was not called.
	/// </summary>
	public int Commit()
	{
		var before = m_manager.Fragments.ToList();
		foreach (var op in m_ops) op();
		if (m_addToBackStack) m_manager.PushBackStack(m_backStackName, before);
		return 0;
	}
	public int CommitAllowingStateLoss() => Commit();
	public void CommitNow() => Commit();
	public void CommitNowAllowingStateLoss() => Commit();
}
