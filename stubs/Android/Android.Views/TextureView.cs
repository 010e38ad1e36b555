// Stand-in for the Android host API (Android.Views.TextureView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using System;

namespace Android.Views;

/// <summary>A view showing a texture: its SurfaceTexture is made when the view is attached.</summary>
public class TextureView : View
{
	public TextureView(Context context) : base(context) { }
	public TextureView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public SurfaceTexture SurfaceTexture { get; private set; }
	public bool IsAvailable => SurfaceTexture != null;
	public bool Opaque { get; set; } = true;
	public void SetOpaque(bool opaque) => Opaque = opaque;
	public ISurfaceTextureListener SurfaceTextureListener { get; set; }
	public event EventHandler<SurfaceTextureAvailableEventArgs> SurfaceTextureAvailable;
	public event EventHandler<SurfaceTextureDestroyedEventArgs> SurfaceTextureDestroyed;
	public event EventHandler<SurfaceTextureSizeChangedEventArgs> SurfaceTextureSizeChanged;
	/// <summary>
	/// Never raised here, nor is the listener's OnSurfaceTextureUpdated called, since nothing is
	/// drawn.
	/// </summary>
	public event EventHandler<SurfaceTextureUpdatedEventArgs> SurfaceTextureUpdated;
	/// <summary>
	/// Returns a new blank bitmap, not the texture's content as Android does.
	/// </summary>
	public Bitmap GetBitmap(int width, int height) => Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
	Canvas m_surfaceCanvas;
	/// <summary>
	/// The surface's canvas: what was drawn on it stays (as on the surface) until cleared; its
	/// transform starts afresh at every lock.
	/// </summary>
	public Canvas LockCanvas()
	{
		if (m_surfaceCanvas == null) m_surfaceCanvas = new Canvas();
		m_surfaceCanvas.Matrix.Reset();
		return m_surfaceCanvas;
	}
	public void UnlockCanvasAndPost(Canvas canvas) { }
	/// <summary>
	/// The transform is ignored here, unlike Android, which applies it to the shown texture.
	/// </summary>
	public void SetTransform(Android.Graphics.Matrix transform) { }
	protected override void OnAttachedToWindow()
	{
		base.OnAttachedToWindow();
		// Made at attach, so the sizes passed on can still be 0; Android makes it at the first
		// hardware-drawn frame, after layout.
		SurfaceTexture = new SurfaceTexture(0);
		SurfaceTextureListener?.OnSurfaceTextureAvailable(SurfaceTexture, Width, Height);
		SurfaceTextureAvailable?.Invoke(this, new SurfaceTextureAvailableEventArgs(SurfaceTexture, Width, Height));
	}
	protected override void OnDetachedFromWindow()
	{
		if (SurfaceTexture != null)
		{
			var e = new SurfaceTextureDestroyedEventArgs(SurfaceTexture);
			// The listener's answer and the event's Handled are ignored, and the texture is never
			// released, unlike Android, which releases it when the answer is true.
			SurfaceTextureListener?.OnSurfaceTextureDestroyed(SurfaceTexture);
			SurfaceTextureDestroyed?.Invoke(this, e);
			SurfaceTexture = null;
		}
		base.OnDetachedFromWindow();
	}
	protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
	{
		if (SurfaceTexture == null) return;
		SurfaceTextureListener?.OnSurfaceTextureSizeChanged(SurfaceTexture, w, h);
		SurfaceTextureSizeChanged?.Invoke(this, new SurfaceTextureSizeChangedEventArgs(SurfaceTexture, w, h));
	}
	public interface ISurfaceTextureListener : IJavaObject
	{
		void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height);
		bool OnSurfaceTextureDestroyed(SurfaceTexture surface);
		void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height);
		void OnSurfaceTextureUpdated(SurfaceTexture surface);
	}
	public class SurfaceTextureAvailableEventArgs : EventArgs
	{
		public SurfaceTextureAvailableEventArgs(SurfaceTexture surface, int width, int height) { Surface = surface; Width = width; Height = height; }
		public SurfaceTexture Surface { get; }
		public int Width { get; }
		public int Height { get; }
	}
	public class SurfaceTextureDestroyedEventArgs : EventArgs
	{
		public SurfaceTextureDestroyedEventArgs(SurfaceTexture surface) { Surface = surface; }
		public SurfaceTexture Surface { get; }
		public bool Handled { get; set; } = true;
	}
	public class SurfaceTextureSizeChangedEventArgs : SurfaceTextureAvailableEventArgs
	{
		public SurfaceTextureSizeChangedEventArgs(SurfaceTexture surface, int width, int height) : base(surface, width, height) { }
	}
	public class SurfaceTextureUpdatedEventArgs : EventArgs
	{
		public SurfaceTextureUpdatedEventArgs(SurfaceTexture surface) { Surface = surface; }
		public SurfaceTexture Surface { get; }
	}
}
