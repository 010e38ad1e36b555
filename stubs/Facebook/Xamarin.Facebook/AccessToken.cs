// Stand-in for the Facebook SDK (Xamarin.Facebook) (Xamarin.Facebook.AccessToken): a plain replacement holding only what the app calls; nothing leaves this machine.

using System.Collections.Generic;

namespace Xamarin.Facebook;

/// <summary>The signed-in Facebook user's token (LoginManager sets it), with the permissions granted.</summary>
public class AccessToken : Java.Lang.Object
{
	internal AccessToken(string userId, string email) { UserId = userId; Email = email; }
	public static AccessToken CurrentAccessToken { get; internal set; }
	public ICollection<string> Permissions { get; } = new List<string>();
	internal string UserId { get; }
	internal string Email { get; }
}
