/*
 * Bases and composition types for GL visual objects. GlVisualObjectBase keeps the manager that
 * owns an object's GL resources and, on disposal, passes itself to the manager's ReleaseGlObjects
 * once, then drops the manager. Subclasses supply ReleaseGlObjects. GlVideoCompositionVisualObject
 * only carries a composition and its timeline object and holds no GL state.
 * GlVideoTrackVisualObject is a GlVideoVisualObject that also records its parent composition
 * visual object and its composition.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using Renmevik.Component.MediaCore;

    public abstract class GlVisualObjectBase : VisualObjectBase, IManagedGlObject
    {
        #region Private members

        /// <summary>
        /// Protected so subclasses can queue messages and post-render actions; null after disposal.
        /// </summary>
        protected IGlObjectManager m_glObjectManager;

        #endregion Private members

        #region Constructor

        public GlVisualObjectBase(string id, IGlObjectManager glObjectManager)
            :base(id)
        {
            m_glObjectManager = glObjectManager;
        }

        #endregion Constructor

        protected override void DisposeDerived()
        {
            // The null check plus the reset below make a second DisposeDerived skip the release
            // request.
            if (m_glObjectManager != null)
            {
                m_glObjectManager.ReleaseGlObjects(this);
                m_glObjectManager = null;
            }
        }

        /// <summary>
        /// Frees this object's GL resources; disposal hands the object to the manager instead of
        /// calling this directly.
        /// </summary>
        public abstract void ReleaseGlObjects();
    }

    /// <summary>
    /// Derives from VisualObjectBase directly, not the GL base, so disposing it releases nothing.
    /// </summary>
    public class GlVideoCompositionVisualObject : VisualObjectBase, IVideoCompositionVisualObject
    {
        #region Priavte members

        IVideoElementComposition m_videoElementComposition;
        IVideoCompositionTimelineObject m_videoCompositionTimelineObject;

        #endregion Priavte members

        #region Constructor


        public GlVideoCompositionVisualObject(string id, IVideoElementComposition videoElementComposition,
            IVideoCompositionTimelineObject videoCompositionTimelineObject
            )
            : base(id)
        {
            m_videoElementComposition = videoElementComposition;
            m_videoCompositionTimelineObject = videoCompositionTimelineObject;
        }

        #endregion Constructor

        protected override void DisposeDerived()
        {
        }

        protected override void Invalidate()
        {
        }

        #region IVideoCompositionVisualObject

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

    /// <summary>
    /// As a video object, constructing it attaches a decoding surface to videoElement and disposing
    /// it detaches that surface.
    /// </summary>
    public class GlVideoTrackVisualObject : GlVideoVisualObject, IVideoTrackVisualObject
    {
        #region Private members

        IVideoCompositionVisualObject m_parentVideoCompositionVisualObject;
        IVideoElementComposition m_videoElementComposition;

        #endregion Private members

        #region Constructor

        public GlVideoTrackVisualObject(string id,
            IVideoCompositionVisualObject parentVideoCompositionVisualObject,
            IVideoElementComposition videoElementComposition,
            GlVideoElement videoElement,
            IGlObjectManager glObjectManager
            )
            : base(id, videoElement, glObjectManager)
        {
            m_parentVideoCompositionVisualObject = parentVideoCompositionVisualObject;
            m_videoElementComposition = videoElementComposition;
        }
        #endregion Constructor

        /// <summary>
        /// Only the base chain: observer teardown, surface detach, then the GL release request to
        /// the manager.
        /// </summary>
        protected override void DisposeDerived()
        {
            base.DisposeDerived();
        }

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
