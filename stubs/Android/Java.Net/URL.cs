// Stand-in for the Android host API (Java.Net.URL): a plain replacement holding only what the app calls; it does no device work.

using System.IO;

namespace Java.Net;

/// <summary>A url whose content is read over HTTP (or from a file).</summary>
public class URL : Java.Lang.Object
{
	readonly System.Uri m_uri;
	public URL(string spec) { m_uri = new System.Uri(spec); }
	public Stream OpenStream()
	{
		if (m_uri.IsFile) return System.IO.File.OpenRead(m_uri.LocalPath);
		using var client = new System.Net.Http.HttpClient();
		return new MemoryStream(client.GetByteArrayAsync(m_uri).GetAwaiter().GetResult());
	}
	public override string ToString() => m_uri.ToString();
}
