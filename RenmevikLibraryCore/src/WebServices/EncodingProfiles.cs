namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// The encodings a channel takes its uploads in: videos (MP4) at a frame size and bit rates,
    /// images (JPEG) no larger than a size.
    /// </summary>
    public class EncodingProfiles
    {
        public int VideoWidth { get; set; }
        public int VideoHeight { get; set; }
        public int VideoKbps { get; set; }
        public int AudioKbps { get; set; }
        public int ImageMaxSize { get; set; }
    }
}
