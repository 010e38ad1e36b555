using System;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// The bit values combine into sets. AllButVideo is All without Video: 2047 - 64 = 1983.
    /// </summary>
    [Flags]
    public enum MediaReferer
    {
        AudioComment = 1,
        DocumentThumbnail = 2,
        DrawingImage = 4,
        FileAttachment = 8,
        MarkerThumbnail = 16,
        MediaThumbnail = 32,
        Video = 64,
        SceneThumbnail = 128,
        SegmentThumbnail = 256,
        DataSource = 512, // local or preview PD
        ImageResource = 1024,
        AllButVideo = 1983,
        All = 2047
    }
}
