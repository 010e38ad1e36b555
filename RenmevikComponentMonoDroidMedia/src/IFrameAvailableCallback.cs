/*
 * Receives a SurfaceTexture's new-frame notice; GlVideoVisualObject implements it to flag a frame
 * for latching.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    using Android.Graphics;

    public interface IFrameAvailableCallback
    {
        void OnFrameAvailable(SurfaceTexture surfaceTexture);
    }
}
