// Stand-in for the Android host API (Square.Picasso.Picasso): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;

namespace Square.Picasso;

/// <summary>Loads images into image views: local files written by Bitmap.Compress and resource ids; other sources leave the placeholder.</summary>
public class Picasso : Java.Lang.Object
{
	readonly Context m_context;
	readonly IListener m_listener;
	Picasso(Context context, IListener listener) { m_context = context; m_listener = listener; }
	static Picasso s_default;
	public static Picasso Get() => s_default ??= new Picasso(global::Android.App.Application.Context, null);
	public static Picasso With(Context context) => new Picasso(context, null);
	public RequestCreator Load(string path) => new RequestCreator(this, path, 0);
	public RequestCreator Load(int resourceId) => new RequestCreator(this, null, resourceId);
	public RequestCreator Load(global::Android.Net.Uri uri) => new RequestCreator(this, uri?.ToString(), 0);
	public RequestCreator Load(Java.IO.File file) => new RequestCreator(this, file?.AbsolutePath, 0);
	internal void Failed(string path, Java.Lang.Exception e) => m_listener?.OnImageLoadFailed(this, global::Android.Net.Uri.Parse(path ?? ""), e);
	public interface IListener : IJavaObject { void OnImageLoadFailed(Picasso picasso, global::Android.Net.Uri uri, Java.Lang.Exception exception); }
	public class Builder : Java.Lang.Object
	{
		readonly Context m_context;
		IListener m_listener;
		public Builder(Context context) { m_context = context; }
		public Builder Listener(IListener listener) { m_listener = listener; return this; }
		public Builder Downloader(IDownloader downloader) => this;
		public Picasso Build() => new Picasso(m_context, m_listener);
	}
}
