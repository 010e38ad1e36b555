using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// One view (camera angle) of a section: the media it plays, its cues and the drawing shown
    /// over it.
    /// </summary>
    public class SectionView
    {
        public MediaProperties MediaProperties { get; set; }

        public long CueIn { get; set; }

        public long CueOut { get; set; }

        /// <summary>
        /// Where the view's media starts against the section's time line (0: in step).
        /// </summary>
        public long SyncOffset { get; set; }

        public Renmevik.Model.Drawing.IDocument DrawingDocument { get; set; }

        /// <summary>
        /// True when the view has no media file to play (a drawing-only section).
        /// </summary>
        public bool IsMedialess { get; set; }

        public string MediaPath { get; set; }

        public string PreviewPath { get; set; }

        public string PDPreviewPath { get; set; }

        public string ThumbnailPath { get; set; }
    }
}
