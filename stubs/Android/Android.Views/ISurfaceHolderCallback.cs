// Stand-in for the Android host API (Android.Views.ISurfaceHolderCallback): a plain replacement holding only what the app calls; it does no device work.

using Android.Graphics;
using Android.Runtime;

namespace Android.Views;

public interface ISurfaceHolderCallback : IJavaObject
{
	void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Format format, int width, int height);
	void SurfaceCreated(ISurfaceHolder holder);
	void SurfaceDestroyed(ISurfaceHolder holder);
}
