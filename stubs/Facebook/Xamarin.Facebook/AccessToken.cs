// Stand-in for the Facebook SDK (Xamarin.Facebook) (Xamarin.Facebook.AccessToken): a plain replacement holding only what the app calls; nothing leaves this machine.

using System.Collections.Generic;

namespace Xamarin.Facebook;

/// <summary>The signed-in user's token: there is none, as Facebook cannot be reached from the host.</summary>
public class AccessToken : Java.Lang.Object
{
	public static AccessToken CurrentAccessToken => null;
	public ICollection<string> Permissions { get; } = new List<string>();
}
