/*
 * Extends the classic video visual object with the two links a track needs: the composition visual
 * object it belongs to and that composition's element composition. Its own video element, handed
 * to the base class, is the one the composition element created for this track's id. In DrawVideo
 * the device uses the element composition with this object's Id to pass the track's range and
 * rectangle before placing the track's view.
 */
namespace Renmevik.Component.MonoDroidMedia.Classic
{
    using Renmevik.Component.MediaCore;

    /// <summary>
    /// One track of a composition on the classic drawing device: its element is one of the
    /// composition element's two track elements.
    /// </summary>
    public class ClassicVideoTrackVisualObject : ClassicVideoVisualObject, IVideoTrackVisualObject
    {
        #region Private members

        IVideoCompositionVisualObject m_parentVideoCompositionVisualObject;
        IVideoElementComposition m_videoElementComposition;

        #endregion Private members

        #region Constructor

        public ClassicVideoTrackVisualObject(string id,
            IVideoCompositionVisualObject parentVideoCompositionVisualObject,
            IVideoElementComposition videoElementComposition,
            ClassicVideoElement videoElement)
            : base(id, videoElement)
        {
            m_parentVideoCompositionVisualObject = parentVideoCompositionVisualObject;
            m_videoElementComposition = videoElementComposition;
        }

        #endregion Constructor

        #region IVideoTrackVisualObject

        public IVideoCompositionVisualObject ParentVideoCompositionVisualObject
        {
            get { return m_parentVideoCompositionVisualObject; }
        }

        public IVideoElementComposition VideoElementComposition
        {
            get { return m_videoElementComposition; }
        }

        #endregion IVideoTrackVisualObject
    }
}
