// Stand-in for the Android host API (Square.Picasso.OkHttp3Downloader): a plain replacement holding only what the app calls; it does no device work.

namespace Square.Picasso;

/// <summary>Picasso's downloader over an OkHttp client.</summary>
public class OkHttp3Downloader : Java.Lang.Object, IDownloader
{
	public OkHttp3Downloader(Square.OkHttp3.OkHttpClient client) { Client = client; }
	public Square.OkHttp3.OkHttpClient Client { get; }
}
