/*
 * Pairs an Android Surface with an optional wait handle; the one-argument constructor leaves
 * TextureUpdatedEvent null, so users must check it first.
 */
using Android.Graphics;
using Android.Net;
using System.Threading;
using Android.Views;

namespace Renmevik.Component.MonoDroidMedia
{
    public class SurfaceWrapper
    {
        public Surface Surface;
        public EventWaitHandle TextureUpdatedEvent;

        public SurfaceWrapper(Surface surface)
        {
            Surface = surface;
        }

        public SurfaceWrapper(Surface surface, EventWaitHandle textureUpdatedEvent)
        {
            Surface = surface;
            TextureUpdatedEvent = textureUpdatedEvent;
        }
    }
}
