// Stand-in for Google Play services (Xamarin.GooglePlayServices) (Android.Gms.Tasks.Task): a plain replacement holding only what the app calls; nothing leaves this machine.

namespace Android.Gms.Tasks;

/// <summary>A Play services task: done with a result or failed with an exception.</summary>
public class Task : Java.Lang.Object
{
	public Task(Java.Lang.Object result) { Result = result; IsSuccessful = true; }
	public Task(Java.Lang.Exception exception) { Exception = exception; }
	public bool IsComplete => true;
	public bool IsSuccessful { get; }
	public Java.Lang.Object Result { get; }
	public Java.Lang.Exception Exception { get; }
}
