namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    /// <summary>
    /// MIME types of the formats the transcoder writes.
    /// </summary>
    public static class MediaFormatExtraConstants
    {
        public const string MIMETYPE_VIDEO_AVC = "video/avc";
        public const string MIMETYPE_VIDEO_HEVC = "video/hevc";
        public const string MIMETYPE_AUDIO_AAC = "audio/mp4a-latm";
    }
}
