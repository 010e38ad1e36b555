// Stand-in for the Facebook SDK (Xamarin.Facebook) (Xamarin.Facebook.FacebookRequestError): a plain replacement holding only what the app calls; nothing leaves this machine.

namespace Xamarin.Facebook;

public class FacebookRequestError : Java.Lang.Object
{
	public FacebookRequestError(int errorCode, string errorMessage) { ErrorCode = errorCode; ErrorMessage = errorMessage; }
	public int ErrorCode { get; }
	public string ErrorMessage { get; }
}
