// Stand-in for the Facebook SDK (Xamarin.Facebook) (Xamarin.Facebook.FacebookException): a plain replacement holding only what the app calls; nothing leaves this machine.

namespace Xamarin.Facebook;

public class FacebookException : Java.Lang.RuntimeException
{
	public FacebookException(string message) : base(message) { }
}
