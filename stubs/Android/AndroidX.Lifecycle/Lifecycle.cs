// Stand-in for the Android host API (AndroidX.Lifecycle.Lifecycle): a plain replacement holding only what the app calls; it does no device work.

using System;
using System.Collections.Generic;

namespace AndroidX.Lifecycle;

/// <summary>
/// A life cycle state with its observers: entering Resumed calls the observers' methods marked
/// [Lifecycle.Event.OnResume], leaving it those marked [Lifecycle.Event.OnPause].
/// </summary>
public class Lifecycle : Java.Lang.Object
{
	readonly List<ILifecycleObserver> m_observers = new List<ILifecycleObserver>();
	public State CurrentState { get; private set; } = State.Initialized;
	/// <summary>
	/// A new observer is not brought up to the current state, unlike AndroidX, which sends it the
	/// events it missed, so one added while resumed gets no resume call here.
	/// </summary>
	public void AddObserver(ILifecycleObserver observer) { lock (m_observers) m_observers.Add(observer); }
	public void RemoveObserver(ILifecycleObserver observer) { lock (m_observers) m_observers.Remove(observer); }
	internal void Set(State state)
	{
		var old = CurrentState;
		CurrentState = state;
		// Only entering and leaving Resumed reach observers here; moves to Created, Started or
		// Destroyed call nothing, unlike AndroidX, which sends an event for each.
		if (state == State.Resumed && old != State.Resumed) Dispatch(typeof(Event.OnResumeAttribute));
		else if (old == State.Resumed && state != State.Resumed) Dispatch(typeof(Event.OnPauseAttribute));
	}
	void Dispatch(Type attribute)
	{
		ILifecycleObserver[] observers;
		lock (m_observers) observers = m_observers.ToArray();
		foreach (var o in observers)
			foreach (var m in o.GetType().GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
				if (m.GetParameters().Length == 0 && m.IsDefined(attribute, true)) m.Invoke(o, null);
	}
	public sealed class State : Java.Lang.Object
	{
		readonly int m_order;
		State(string name, int order) { Name = name; m_order = order; }
		public string Name { get; }
		public static State Destroyed { get; } = new State("DESTROYED", 0);
		public static State Initialized { get; } = new State("INITIALIZED", 1);
		public static State Created { get; } = new State("CREATED", 2);
		public static State Started { get; } = new State("STARTED", 3);
		public static State Resumed { get; } = new State("RESUMED", 4);
		public bool IsAtLeast(State state) => m_order >= state.m_order;
		public override string ToString() => Name;
	}
	public sealed class Event : Java.Lang.Object
	{
		Event(string name) { Name = name; }
		public string Name { get; }
		public static Event OnCreate { get; } = new Event("ON_CREATE");
		public static Event OnStart { get; } = new Event("ON_START");
		public static Event OnResume { get; } = new Event("ON_RESUME");
		public static Event OnPause { get; } = new Event("ON_PAUSE");
		public static Event OnStop { get; } = new Event("ON_STOP");
		public static Event OnDestroy { get; } = new Event("ON_DESTROY");
		public static Event OnAny { get; } = new Event("ON_ANY");
		[AttributeUsage(AttributeTargets.Method)]
		public sealed class OnResumeAttribute : Attribute { }
		[AttributeUsage(AttributeTargets.Method)]
		public sealed class OnPauseAttribute : Attribute { }
		public override string ToString() => Name;
	}
}
