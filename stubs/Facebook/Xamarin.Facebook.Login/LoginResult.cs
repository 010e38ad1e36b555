// Stand-in for the Facebook SDK (Xamarin.Facebook) (Xamarin.Facebook.Login.LoginResult): a plain replacement holding only what the app calls; nothing leaves this machine.

namespace Xamarin.Facebook.Login;

public class LoginResult : Java.Lang.Object
{
	public AccessToken AccessToken { get; set; }
}
