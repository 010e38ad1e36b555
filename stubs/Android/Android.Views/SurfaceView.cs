// Stand-in for the Android host API (Android.Views.SurfaceView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Graphics;
using Android.Util;
using System.Collections.Generic;

namespace Android.Views;

/// <summary>A view with its own surface: created when the view is attached, destroyed when detached.</summary>
public class SurfaceView : View
{
	readonly SurfaceHolder m_holder;
	public SurfaceView(Context context) : base(context) { m_holder = new SurfaceHolder(this); }
	public SurfaceView(Context context, IAttributeSet attrs) : base(context, attrs) { m_holder = new SurfaceHolder(this); }
	public SurfaceView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
	public ISurfaceHolder Holder => m_holder;
	public void SetZOrderOnTop(bool onTop) { }
	public void SetZOrderMediaOverlay(bool isMediaOverlay) { }
	protected override void OnAttachedToWindow() { base.OnAttachedToWindow(); m_holder.Create(); }
	protected override void OnDetachedFromWindow() { m_holder.Destroy(); base.OnDetachedFromWindow(); }
	protected override void OnSizeChanged(int w, int h, int oldw, int oldh) { base.OnSizeChanged(w, h, oldw, oldh); m_holder.Changed(w, h); }
	sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
	{
		readonly SurfaceView m_view;
		readonly List<ISurfaceHolderCallback> m_callbacks = new List<ISurfaceHolderCallback>();
		Format m_format = Format.Opaque;
		public SurfaceHolder(SurfaceView view) { m_view = view; }
		public Surface Surface { get; private set; }
		public void AddCallback(ISurfaceHolderCallback callback) { m_callbacks.Add(callback); if (Surface != null) callback.SurfaceCreated(this); }
		public void RemoveCallback(ISurfaceHolderCallback callback) => m_callbacks.Remove(callback);
		public void SetFormat(Format format) => m_format = format;
		/// <summary>
		/// The size is ignored here, unlike Android, where the surface keeps this size.
		/// </summary>
		public void SetFixedSize(int width, int height) { }
		/// <summary>
		/// Each lock gives a new blank canvas that is not tied to the surface, so what is drawn on
		/// it is lost.
		/// </summary>
		public Canvas LockCanvas() => new Canvas();
		public void UnlockCanvasAndPost(Canvas canvas) { }
		/// <summary>
		/// Unlike Android, which follows SurfaceCreated at once with SurfaceChanged, here
		/// SurfaceChanged waits for the view's next size change.
		/// </summary>
		internal void Create() { Surface = new Surface(new SurfaceTexture(0)); foreach (var c in m_callbacks.ToArray()) c.SurfaceCreated(this); }
		internal void Changed(int w, int h) { if (Surface != null) foreach (var c in m_callbacks.ToArray()) c.SurfaceChanged(this, m_format, w, h); }
		internal void Destroy() { if (Surface == null) return; foreach (var c in m_callbacks.ToArray()) c.SurfaceDestroyed(this); Surface.Release(); Surface = null; }
	}
}
