// Stand-in for the Facebook SDK (Xamarin.Facebook) (Xamarin.Facebook.IFacebookCallback): a plain replacement holding only what the app calls; nothing leaves this machine.

using Android.Runtime;

namespace Xamarin.Facebook;

public interface IFacebookCallback : IJavaObject
{
	void OnCancel();
	void OnError(FacebookException error);
	void OnSuccess(Java.Lang.Object result);
}
