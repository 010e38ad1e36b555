/*
 * Provides a view and its Surface: Connect attaches it to an anchor and Disconnect detaches it,
 * SetRect places it with a clip, and events follow the surface's creation, change and destruction.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    using Android.Views;
    using System;

    public interface IVideoViewProvider
    {
        void Destroy();
        void Connect(ViewGroup anchor);
        void Disconnect();
        bool IsConnected { get; }

        void SetRect(Renmevik.Math.Rect2 rect, Renmevik.Math.Rect2 clipRect);

        ViewGroup Anchor { get; }
        Android.Views.View View { get; }
        Android.Views.Surface Surface { get; }

        event SurfaceCreatedHandler SurfaceCreated;
        event SurfaceChangedHandler SurfaceChanged;
        event SurfaceDestroyedHandler SurfaceDestroyed;
    }
}
