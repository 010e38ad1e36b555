// Stand-in for the Android host API (Square.OkHttp3.OkHttpClient): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;

namespace Square.OkHttp3;

/// <summary>An HTTP client's settings (the protocols it may use).</summary>
public class OkHttpClient : Java.Lang.Object
{
	OkHttpClient(IList<Protocol> protocols) { Protocols = protocols; }
	public IList<Protocol> Protocols { get; }
	public class Builder : Java.Lang.Object
	{
		IList<Protocol> m_protocols = new List<Protocol> { Protocol.Http2, Protocol.Http11 };
		public Builder Protocols(IList<Protocol> protocols) { m_protocols = protocols; return this; }
		public OkHttpClient Build() => new OkHttpClient(m_protocols);
	}
}
