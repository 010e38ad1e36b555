// Stand-in for the Android host API (Android.Webkit.CookieManager): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;

namespace Android.Webkit;

public sealed class CookieManager : Java.Lang.Object
{
	static readonly CookieManager s_instance = new CookieManager();
	readonly Dictionary<string, string> m_cookies = new Dictionary<string, string>();
	public static CookieManager Instance => s_instance;
	public void SetCookie(string url, string value) => m_cookies[url] = value;
	public string GetCookie(string url) => m_cookies.TryGetValue(url, out var v) ? v : null;
	public void RemoveAllCookies(IValueCallback callback) { m_cookies.Clear(); callback?.OnReceiveValue(null); }
	public void Flush() { }
	public void SetAcceptCookie(bool accept) { }
}
