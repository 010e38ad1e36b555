// Stand-in for the Facebook SDK (Xamarin.Facebook) (Xamarin.Facebook.GraphResponse): a plain replacement holding only what the app calls; nothing leaves this machine.

using Org.Json;

namespace Xamarin.Facebook;

public class GraphResponse : Java.Lang.Object
{
	public GraphResponse(JSONObject jsonObject, FacebookRequestError error) { JSONObject = jsonObject; Error = error; }
	public JSONObject JSONObject { get; }
	public FacebookRequestError Error { get; }
}
