// Stand-in for the Android host API (Android.Views.Surface): a plain replacement holding only what the app calls; it does no device work.

using Android.Graphics;

namespace Android.Views;

/// <summary>A surface to draw on: locking gives a recording canvas; nothing reaches a screen.</summary>
public class Surface : Java.Lang.Object
{
	public Surface(SurfaceTexture surfaceTexture) { SurfaceTexture = surfaceTexture; }
	public SurfaceTexture SurfaceTexture { get; }
	public bool IsValid { get; private set; } = true;
	public Canvas LockCanvas(Rect inOutDirty) => new Canvas();
	public void UnlockCanvasAndPost(Canvas canvas) { }
	public void Release() => IsValid = false;
	/// <summary>The encoder whose input surface this is (MediaCodec.CreateInputSurface).</summary>
	internal Android.Media.MediaCodec InputOf { get; set; }
}
