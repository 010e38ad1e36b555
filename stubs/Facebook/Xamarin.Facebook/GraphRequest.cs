// Stand-in for the Facebook SDK (Xamarin.Facebook) (Xamarin.Facebook.GraphRequest): a plain replacement holding only what the app calls; nothing leaves this machine.

using Android.OS;
using Android.Runtime;
using Org.Json;
using System.Collections.Generic;
using System.Text.Json;

namespace Xamarin.Facebook;

/// <summary>
/// A Graph API "me" request: answers the token's user (its id and the fields asked for that the
/// token's permissions allow); without a token, an error, as Facebook cannot be reached from the host.
/// </summary>
public class GraphRequest : Java.Lang.Object
{
	readonly AccessToken m_accessToken;
	readonly IGraphJSONObjectCallback m_callback;
	GraphRequest(AccessToken accessToken, IGraphJSONObjectCallback callback) { m_accessToken = accessToken; m_callback = callback; }
	public Bundle Parameters { get; set; }
	public static GraphRequest NewMeRequest(AccessToken accessToken, IGraphJSONObjectCallback callback) => new GraphRequest(accessToken, callback);
	public void ExecuteAsync()
	{
		if (m_accessToken == null)
		{
			m_callback?.OnCompleted(null, new GraphResponse(null, new FacebookRequestError(-1, "Facebook is not reachable from this host")));
			return;
		}
		var fields = new Dictionary<string, string> { ["id"] = m_accessToken.UserId };
		foreach (string field in (Parameters?.GetString("fields") ?? string.Empty).Split(','))
			if (field.Trim() == "email" && m_accessToken.Permissions.Contains("email"))
				fields["email"] = m_accessToken.Email;
		var profile = new JSONObject(JsonSerializer.Serialize(fields));
		m_callback?.OnCompleted(profile, new GraphResponse(profile, null));
	}
	public interface ICallback : IJavaObject { void OnCompleted(GraphResponse response); }
	public interface IGraphJSONObjectCallback : IJavaObject { void OnCompleted(JSONObject obj, GraphResponse response); }
}
