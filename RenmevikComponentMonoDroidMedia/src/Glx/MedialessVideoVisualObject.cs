namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using Renmevik.Component.Media;
    using Renmevik.Component.MediaCore;

    /// <summary>
    /// The visual object of a video timeline object without media: nothing to draw, it only keeps
    /// its orientation.
    /// </summary>
    public class MedialessVideoVisualObject : VisualObjectBase, IVideoVisualObject
    {
        VideoOrientationEnum m_videoOrientation = VideoOrientationEnum.VideoOrientationNone;

        public MedialessVideoVisualObject(string id)
            : base(id)
        {
        }

        protected override void DisposeDerived()
        {
        }

        protected override void Invalidate()
        {
        }

        public VideoOrientationEnum VideoOrientation
        {
            get { return m_videoOrientation; }
            set { m_videoOrientation = value; }
        }
    }
}
