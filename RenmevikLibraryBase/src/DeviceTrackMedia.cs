namespace Renmevik.Library.Base
{
    /// <summary>
    /// One media recorded on a device track.
    /// </summary>
    public class DeviceTrackMedia
    {
        public DeviceTrackMedia(Media media)
        {
            Media = media;
        }

        public Media Media { get; private set; }
    }
}
