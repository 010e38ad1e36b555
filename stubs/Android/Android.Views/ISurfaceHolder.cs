// Stand-in for the Android host API (Android.Views.ISurfaceHolder): a plain replacement holding only what the app calls; it does no device work.

using Android.Graphics;
using Android.Runtime;

namespace Android.Views;

public interface ISurfaceHolder : IJavaObject
{
	Surface Surface { get; }
	void AddCallback(ISurfaceHolderCallback callback);
	void RemoveCallback(ISurfaceHolderCallback callback);
	void SetFormat(Format format);
	void SetFixedSize(int width, int height);
	Canvas LockCanvas();
	void UnlockCanvasAndPost(Canvas canvas);
}
