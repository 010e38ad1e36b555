/*
 * Pairs a group visual object with the element composition and composition timeline object it is
 * built with; both are fixed at construction and only read afterwards.
 * DrawingDevice.CreateVideoCompositionVisualObject builds it, BeginDrawVideoComposition and
 * EndDrawVideoComposition read its element composition every frame, and track visual objects
 * created later take it as their parent.
 */
namespace Renmevik.Component.MonoDroidMedia.Classic
{
    using Renmevik.Component.MediaCore;

    /// <summary>
    /// A split-screen composition on the classic drawing device: a group (its tracks are its
    /// children) over the composition's element.
    /// </summary>
    public class ClassicVideoCompositionVisualObject : GroupVisualObject, IVideoCompositionVisualObject
    {
        #region Private members

        IVideoElementComposition m_videoElementComposition;
        IVideoCompositionTimelineObject m_videoCompositionTimelineObject;

        #endregion Private members

        #region Constructor

        public ClassicVideoCompositionVisualObject(string id, IVideoElementComposition videoElementComposition,
            IVideoCompositionTimelineObject videoCompositionTimelineObject)
            : base(id)
        {
            m_videoElementComposition = videoElementComposition;
            m_videoCompositionTimelineObject = videoCompositionTimelineObject;
        }

        #endregion Constructor

        #region IVideoCompositionVisualObject

        /// <summary>
        /// A null value here makes the device skip the composition's frame calls.
        /// </summary>
        public IVideoElementComposition VideoElementComposition
        {
            get { return m_videoElementComposition; }
        }

        public IVideoCompositionTimelineObject VideoCompositionTimelineObject
        {
            get { return m_videoCompositionTimelineObject; }
        }

        #endregion IVideoCompositionVisualObject
    }
}
