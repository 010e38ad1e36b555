namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// How a channel wants the media uploaded to it: the encoding profiles of videos and images,
    /// and the size of thumbnails.
    /// </summary>
    public class UploaderSettings
    {
        public EncodingProfiles EncodingProfiles { get; set; }
        public ThumbnailSettings ThumbnailSettings { get; set; }
    }
}
