using System;
using Renmevik.Model.Session;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Creates the media info of a media Uri of a session; a Uri relative to the session's media
    /// root is resolved by its media manager.
    /// </summary>
    public static class MediaInfoFactory
    {
        public static IMediaInfo CreateMediaInfo(this IMediaManager mediaManager, Uri uri)
        {
            return new MediaInfo(mediaManager.GetAbsoluteUri(uri));
        }
    }
}
