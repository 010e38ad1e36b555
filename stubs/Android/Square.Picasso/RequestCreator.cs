// Stand-in for the Android host API (Square.Picasso.RequestCreator): a plain replacement holding only what the app calls; it does no device work.

using Android.Graphics;
using Android.Widget;
using System.Collections.Generic;

namespace Square.Picasso;

public class RequestCreator : Java.Lang.Object
{
	readonly Picasso m_picasso;
	readonly string m_path;
	readonly int m_resourceId;
	int m_placeholder, m_error;
	readonly List<ITransformation> m_transforms = new List<ITransformation>();
	internal RequestCreator(Picasso picasso, string path, int resourceId) { m_picasso = picasso; m_path = path; m_resourceId = resourceId; }
	public RequestCreator Placeholder(int placeholderResId) { m_placeholder = placeholderResId; return this; }
	public RequestCreator Error(int errorResId) { m_error = errorResId; return this; }
	/// <summary>
	/// These sizing and fade options are ignored here, while Picasso applies them to the loaded
	/// image.
	/// </summary>
	public RequestCreator Fit() => this;
	public RequestCreator CenterCrop() => this;
	public RequestCreator CenterInside() => this;
	public RequestCreator Resize(int targetWidth, int targetHeight) => this;
	public RequestCreator NoFade() => this;
	public RequestCreator Transform(ITransformation transformation) { m_transforms.Add(transformation); return this; }
	/// <summary>
	/// This loads at once on the calling thread and only from local files, while Picasso loads in
	/// the background and also fetches network URLs.
	/// </summary>
	public void Into(ImageView target)
	{
		if (m_resourceId != 0) { target.SetImageResource(m_resourceId); return; }
		if (m_placeholder != 0) target.SetImageResource(m_placeholder);
		var local = m_path != null && m_path.StartsWith("file://") ? new System.Uri(m_path).LocalPath : m_path;
		var bitmap = local != null && System.IO.File.Exists(local) ? BitmapFactory.DecodeFile(local) : null;
		if (bitmap == null)
		{
			if (m_error != 0) target.SetImageResource(m_error);
			m_picasso.Failed(m_path, new Java.IO.IOException("Cannot load " + m_path));
			return;
		}
		foreach (var t in m_transforms) bitmap = t.Transform(bitmap);
		target.SetImageBitmap(bitmap);
	}
}
