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
        All = 2047,

        // The names the synchronization visitors give the same referers and sets: a document
        // brought in step gets all its media, a video's PreviewPD file (mandatory) among them.
        Sequence_AudioComment = AudioComment,
        Document_Thumbnail = DocumentThumbnail,
        Drawing = DrawingImage,
        Drawing_Source = DrawingImage,
        AttachedFile = FileAttachment,
        AttachedFile_CommitedFile = FileAttachment,
        Media_ThumbnailJpg = MediaThumbnail,
        LocalMedia = Video,
        Media_OriginalVideoFile = Video,
        PiMediaLocalURL = DataSource,
        Media_OriginalFile = DataSource,
        Segment_Thumbnail = SegmentThumbnail,
        ReferenceSetMedia = All,
        DocumentMediaManager = All,
        SynchronizationExtract = All
    }
}
