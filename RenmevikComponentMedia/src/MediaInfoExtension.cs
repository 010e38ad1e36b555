using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Lets a scene take its media as a media info.
    /// </summary>
    public static class MediaInfoExtension
    {
        public static void AddDeviceTrack(this IPresenterItemScene scene, IMediaInfo mediaInfo, MediaProperties mediaProperties)
        {
            scene.AddDeviceTrack(mediaInfo.Uri, mediaProperties);
        }
    }
}
