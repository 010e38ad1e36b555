namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// The size and quality (0 to 1) of the thumbnails a channel keeps.
    /// </summary>
    public class ThumbnailSettings
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public double Quality { get; set; }
    }
}
