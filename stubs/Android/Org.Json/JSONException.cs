// Stand-in for the Android host API (Org.Json.JSONException): a plain replacement holding only what the app calls; it does no device work.

namespace Org.Json;

public class JSONException : Java.Lang.Exception
{
	public JSONException(string message) : base(message) { }
}
