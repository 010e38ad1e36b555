// Stand-in for the Android host API (AndroidX.Fragment.App.FragmentManager): a plain replacement holding only what the app calls; it does no device work.

using Android.App;
using Android.Views;
using System.Collections.Generic;
using System.Linq;

namespace AndroidX.Fragment.App;

/// <summary>The fragments of an activity (or of a parent fragment), moved along its life cycle.</summary>
public class FragmentManager : Java.Lang.Object
{
	internal const int None = 0, Created = 1, Started = 2, Resumed = 3;
	readonly List<Fragment> m_fragments = new List<Fragment>();
	readonly Stack<(string Name, List<Fragment> Before)> m_backStack = new Stack<(string, List<Fragment>)>();
	int m_state;
	internal FragmentManager(Activity activity, Fragment parent) { Activity = activity; Parent = parent; }
	internal Activity Activity { get; }
	internal Fragment Parent { get; }
	public IList<Fragment> Fragments => m_fragments.ToList();
	public int BackStackEntryCount => m_backStack.Count;
	public bool IsDestroyed => m_state == None && Activity.IsDestroyed;
	public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
	public Fragment FindFragmentById(int id) => m_fragments.LastOrDefault(f => f.Id == id) ?? m_fragments.Select(f => f.ChildFragmentManager.FindFragmentById(id)).FirstOrDefault(f => f != null);
	public Fragment FindFragmentByTag(string tag) => m_fragments.LastOrDefault(f => f.Tag == tag) ?? m_fragments.Select(f => f.ChildFragmentManager.FindFragmentByTag(tag)).FirstOrDefault(f => f != null);
	/// <summary>
	/// Always false, because commits here take effect at once and nothing is left pending, unlike
	/// AndroidX, which runs queued transactions and returns whether any ran.
	/// </summary>
	public bool ExecutePendingTransactions() => false;
	/// <summary>
	/// The pop happens at once in this stub, unlike AndroidX, which only queues it to run later.
	/// </summary>
	public void PopBackStack() => PopBackStackImmediate();
	public bool PopBackStackImmediate()
	{
		if (m_backStack.Count == 0) return false;
		var (_, before) = m_backStack.Pop();
		foreach (var f in m_fragments.Except(before).ToList()) RemoveFragment(f);
		foreach (var f in before.Except(m_fragments).ToList()) AddFragment(f, f.ContainerId, f.Tag);
		return true;
	}
	internal void PushBackStack(string name, List<Fragment> before) => m_backStack.Push((name, before));
	internal void AddFragment(Fragment fragment, int containerId, string tag)
	{
		if (m_fragments.Contains(fragment)) throw new Java.Lang.IllegalStateException("Fragment already added: " + fragment);
		fragment.ContainerId = containerId;
		fragment.Id = containerId;
		fragment.Tag = tag;
		fragment.FragmentManager = this;
		m_fragments.Add(fragment);
		fragment.MoveTo(m_state);
	}
	internal void RemoveFragment(Fragment fragment)
	{
		if (!m_fragments.Remove(fragment)) return;
		fragment.MoveTo(None);
		fragment.Removed();
	}
	/// <summary>Finds the view a fragment goes in: in the parent fragment's view, else the activity's.</summary>
	internal ViewGroup Container(int id) => id == 0 ? null : (Parent?.View?.FindViewById(id) ?? Activity.FindViewById(id)) as ViewGroup;
	internal void MoveTo(int state)
	{
		m_state = state;
		foreach (var f in m_fragments.ToList()) f.MoveTo(state);
	}
	internal void CreateOptionsMenu(IMenu menu, MenuInflater inflater)
	{
		foreach (var f in m_fragments.ToList()) if (f.HasOptionsMenu && !f.IsHidden) f.OnCreateOptionsMenu(menu, inflater);
	}
	internal bool OptionsItemSelected(IMenuItem item) => m_fragments.ToList().Any(f => f.HasOptionsMenu && f.OnOptionsItemSelected(item));
}
