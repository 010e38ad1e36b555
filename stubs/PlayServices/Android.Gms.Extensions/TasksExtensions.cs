// Stand-in for Google Play services (Xamarin.GooglePlayServices) (Android.Gms.Extensions.TasksExtensions): a plain replacement holding only what the app calls; nothing leaves this machine.

using System.Runtime.CompilerServices;

namespace Android.Gms.Extensions;

/// <summary>Awaits a Play services task.</summary>
public static class TasksExtensions
{
	public static TaskAwaiter<Java.Lang.Object> GetAwaiter(this Android.Gms.Tasks.Task task) =>
		(task.IsSuccessful ? System.Threading.Tasks.Task.FromResult(task.Result) : System.Threading.Tasks.Task.FromException<Java.Lang.Object>(task.Exception)).GetAwaiter();
}
