// Stand-in for the Facebook SDK (Xamarin.Facebook) (Xamarin.Facebook.Login.LoginManager): a plain replacement holding only what the app calls; nothing leaves this machine.

using Android.App;
using System.Collections.Generic;

namespace Xamarin.Facebook.Login;

/// <summary>Facebook sign-in: it fails, as Facebook cannot be reached from the host.</summary>
public class LoginManager : Java.Lang.Object
{
	static readonly LoginManager s_instance = new LoginManager();
	IFacebookCallback m_callback;
	public static LoginManager Instance => s_instance;
	public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback) => m_callback = callback;
	public void LogOut() { }
	public void LogInWithReadPermissions(Activity activity, ICollection<string> permissions) => m_callback?.OnError(new FacebookException("Facebook sign-in is not available on this host"));
}
