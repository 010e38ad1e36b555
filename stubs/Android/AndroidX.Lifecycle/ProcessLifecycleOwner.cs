// Stand-in for the Android host API (AndroidX.Lifecycle.ProcessLifecycleOwner): a plain replacement holding only what the app calls; it does no device work.

namespace AndroidX.Lifecycle;

/// <summary>The whole app's life cycle.</summary>
public sealed class ProcessLifecycleOwner : Java.Lang.Object, ILifecycleOwner
{
	static readonly ProcessLifecycleOwner s_instance = new ProcessLifecycleOwner();
	public static ILifecycleOwner Get() => s_instance;
	public Lifecycle Lifecycle { get; } = new Lifecycle();
}
