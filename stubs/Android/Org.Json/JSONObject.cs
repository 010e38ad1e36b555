// Stand-in for the Android host API (Org.Json.JSONObject): a plain replacement holding only what the app calls; it does no device work.

namespace Org.Json;

/// <summary>A JSON object read from text.</summary>
public class JSONObject : Java.Lang.Object
{
	readonly System.Text.Json.JsonElement m_root;
	public JSONObject(string json)
	{
		try { m_root = System.Text.Json.JsonDocument.Parse(json).RootElement; }
		catch (System.Text.Json.JsonException e) { throw new JSONException(e.Message); }
		if (m_root.ValueKind != System.Text.Json.JsonValueKind.Object) throw new JSONException("Value is not a JSONObject");
	}
	public bool Has(string name) => m_root.TryGetProperty(name, out _);
	public string GetString(string name) => m_root.TryGetProperty(name, out var v) ? (v.ValueKind == System.Text.Json.JsonValueKind.String ? v.GetString() : v.GetRawText()) : throw new JSONException("No value for " + name);
	public override string ToString() => m_root.GetRawText();
}
