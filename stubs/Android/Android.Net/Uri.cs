// Stand-in for the Android host API (Android.Net.Uri): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;
using System;

namespace Android.Net;

/// <summary>A parsed uri (scheme, authority, path, query).</summary>
public sealed class Uri : Java.Lang.Object, Android.OS.IParcelable, IComparable
{
	public int CompareTo(object other) => string.CompareOrdinal(m_text, other?.ToString());
	readonly string m_text;
	readonly System.Uri m_uri;
	Uri(string text) { m_text = text; System.Uri.TryCreate(text, UriKind.RelativeOrAbsolute, out m_uri); }
	public static Uri Parse(string uriString) => new Uri(uriString);
	public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);
	public string Scheme => m_uri != null && m_uri.IsAbsoluteUri ? m_uri.Scheme : null;
	public string Authority => m_uri != null && m_uri.IsAbsoluteUri ? m_uri.Authority : null;
	public string Host => m_uri != null && m_uri.IsAbsoluteUri ? m_uri.Host : null;
	/// <summary>
	/// For a relative uri, Path returns the whole text, including any query, and Query is null;
	/// Android splits the query off.
	/// </summary>
	public string Path => m_uri != null && m_uri.IsAbsoluteUri ? System.Uri.UnescapeDataString(m_uri.AbsolutePath) : m_text;
	public string Query => m_uri != null && m_uri.IsAbsoluteUri && m_uri.Query.Length > 0 ? System.Uri.UnescapeDataString(m_uri.Query.Substring(1)) : null;
	public string LastPathSegment { get { var p = Path?.TrimEnd('/'); return p == null ? null : p.Substring(p.LastIndexOf('/') + 1); } }
	public IList<string> PathSegments => (Path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);
	public string GetQueryParameter(string key)
	{
		if (m_uri == null || !m_uri.IsAbsoluteUri) return null;
		foreach (var part in m_uri.Query.TrimStart('?').Split('&'))
		{
			int i = part.IndexOf('=');
			if (i > 0 && System.Uri.UnescapeDataString(part.Substring(0, i)) == key) return System.Uri.UnescapeDataString(part.Substring(i + 1).Replace('+', ' '));
		}
		return null;
	}
	public override string ToString() => m_text;
}
