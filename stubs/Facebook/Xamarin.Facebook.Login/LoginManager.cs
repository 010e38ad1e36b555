// Stand-in for the Facebook SDK (Xamarin.Facebook) (Xamarin.Facebook.Login.LoginManager): a plain replacement holding only what the app calls; nothing leaves this machine.

using Android.App;
using System.Collections.Generic;

namespace Xamarin.Facebook.Login;

/// <summary>
/// Facebook sign-in: it signs in the Facebook user that RENMEVIK_FACEBOOK_USER names ("ID,EMAIL"),
/// granting the permissions asked for; without it, it fails, as Facebook cannot be reached from the host.
/// </summary>
public class LoginManager : Java.Lang.Object
{
	/// <summary>The setting naming the Facebook user that signs in: "ID,EMAIL".</summary>
	public const string UserVariable = "RENMEVIK_FACEBOOK_USER";
	static readonly LoginManager s_instance = new LoginManager();
	IFacebookCallback m_callback;
	public static LoginManager Instance => s_instance;
	public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback) => m_callback = callback;
	public void LogOut() => AccessToken.CurrentAccessToken = null;
	public void LogInWithReadPermissions(Activity activity, ICollection<string> permissions)
	{
		string[] user = System.Environment.GetEnvironmentVariable(UserVariable)?.Split(',', 2);
		if (user == null || user.Length < 2 || user[0].Trim().Length == 0)
		{
			m_callback?.OnError(new FacebookException("Facebook sign-in is not available on this host"));
			return;
		}
		var token = new AccessToken(user[0].Trim(), user[1].Trim());
		foreach (string permission in permissions)
			token.Permissions.Add(permission);
		AccessToken.CurrentAccessToken = token;
		m_callback?.OnSuccess(new LoginResult { AccessToken = token });
	}
}
