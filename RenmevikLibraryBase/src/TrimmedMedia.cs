namespace Renmevik.Library.Base
{
    /// <summary>
    /// One media recorded on a device track.
    /// </summary>
    public class TrimmedMedia
    {
        public TrimmedMedia() { }

        public TrimmedMedia(Media media)
        {
            Media = media;
        }

        public Media Media { get; set; }
    }
}
