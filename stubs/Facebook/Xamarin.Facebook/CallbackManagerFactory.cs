// Stand-in for the Facebook SDK (Xamarin.Facebook) (Xamarin.Facebook.CallbackManagerFactory): a plain replacement holding only what the app calls; nothing leaves this machine.

using Android.Content;

namespace Xamarin.Facebook;

public static class CallbackManagerFactory
{
	public static ICallbackManager Create() => new CallbackManager();
	sealed class CallbackManager : Java.Lang.Object, ICallbackManager
	{
		public bool OnActivityResult(int requestCode, int resultCode, Intent data) => false;
	}
}
