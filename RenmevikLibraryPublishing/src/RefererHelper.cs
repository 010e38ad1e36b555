using Renmevik.Library.Base;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Which referer a media file of a document element counts as.
    /// </summary>
    public static class RefererHelper
    {
        /// <summary>
        /// The thumbnail of a device track property with a drawing is a marker's; otherwise it is
        /// its scene's.
        /// </summary>
        public static MediaReferer GetThumbnailReferer(DeviceTrackProperty dtp)
        {
            return dtp != null && dtp.Drawing != null ? MediaReferer.MarkerThumbnail : MediaReferer.SceneThumbnail;
        }
    }
}
