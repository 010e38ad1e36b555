namespace Renmevik.Component.MonoDroidMedia.Classic
{
    using Android.Graphics.Drawables;
    using Renmevik.Component.Media;
    using Renmevik.Component.MediaCore;

    /// <summary>
    /// A video of the classic drawing device's retained tree: the video is not drawn on the
    /// canvas but shown by its element's own view, which the device places at the video's
    /// rectangle on every frame.
    /// </summary>
    public class ClassicVideoVisualObject : VisualObjectBase, IVideoVisualObject, IVideoVisualObjectInternal
    {
        #region Private members

        GroupVisualObject m_parentVisualObject;
        IInternalVideoElement m_videoElement;
        VideoOrientationEnum m_videoOrientation = VideoOrientationEnum.VideoOrientationNone;

        #endregion Private members

        #region Constructor

        public ClassicVideoVisualObject(string id, IInternalVideoElement videoElement)
            : base(id)
        {
            m_videoElement = videoElement;
        }

        #endregion Constructor

        protected override void DisposeDerived()
        {
            if (m_parentVisualObject != null)
            {
                m_parentVisualObject.RemoveChild(this);
            }
            m_videoElement = null;
        }

        protected override void Invalidate()
        {
        }

        #region IVideoVisualObject

        public VideoOrientationEnum VideoOrientation
        {
            get { return m_videoOrientation; }
            set { m_videoOrientation = value; }
        }

        #endregion IVideoVisualObject

        #region IVideoVisualObjectInternal

        public GroupVisualObject ParentVisualObject
        {
            get { return m_parentVisualObject; }
            set { m_parentVisualObject = value; }
        }

        public Drawable Drawable
        {
            get { return null; }
        }

        public IInternalVideoElement VideoElement
        {
            get { return m_videoElement; }
        }

        #endregion IVideoVisualObjectInternal
    }
}
