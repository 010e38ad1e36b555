// Stand-in for the Facebook SDK (Xamarin.Facebook) (Xamarin.Facebook.GraphRequest): a plain replacement holding only what the app calls; nothing leaves this machine.

using Android.OS;
using Android.Runtime;
using Org.Json;

namespace Xamarin.Facebook;

/// <summary>A Graph API request: answered with an error, as Facebook cannot be reached from the host.</summary>
public class GraphRequest : Java.Lang.Object
{
	readonly IGraphJSONObjectCallback m_callback;
	GraphRequest(IGraphJSONObjectCallback callback) { m_callback = callback; }
	public Bundle Parameters { get; set; }
	public static GraphRequest NewMeRequest(AccessToken accessToken, IGraphJSONObjectCallback callback) => new GraphRequest(callback);
	public void ExecuteAsync() => m_callback?.OnCompleted(null, new GraphResponse(null, new FacebookRequestError(-1, "Facebook is not reachable from this host")));
	public interface ICallback : IJavaObject { void OnCompleted(GraphResponse response); }
	public interface IGraphJSONObjectCallback : IJavaObject { void OnCompleted(JSONObject obj, GraphResponse response); }
}
