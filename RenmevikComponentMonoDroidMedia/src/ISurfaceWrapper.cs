/*
 * Handler types for a video view provider's surface created, changed and destroyed events; each
 * receives the provider that raised it.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    using Android.Graphics;
    using Renmevik.Component.MonoDroidMedia.Classic;

    public delegate void SurfaceCreatedHandler(IVideoViewProvider videoViewProvider);
    public delegate void SurfaceChangedHandler(IVideoViewProvider videoViewProvider);
    public delegate void SurfaceDestroyedHandler(IVideoViewProvider videoViewProvider);
}
