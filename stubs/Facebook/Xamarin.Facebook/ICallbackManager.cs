// Stand-in for the Facebook SDK (Xamarin.Facebook) (Xamarin.Facebook.ICallbackManager): a plain replacement holding only what the app calls; nothing leaves this machine.

using Android.Content;
using Android.Runtime;

namespace Xamarin.Facebook;

public interface ICallbackManager : IJavaObject
{
	bool OnActivityResult(int requestCode, int resultCode, Intent data);
}
